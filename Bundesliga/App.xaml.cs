using System.Windows;
using Bundesliga.Windows.Shared;
using Club;
using Comparison;
using Data;
using History;
using log4net;
using Menu;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;
using Spieltag;
using Statistics;
using StatusBar;

namespace Bundesliga;

public partial class App : Application
{
    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        var container = new UnityContainerExtension();
        container.RegisterInstance<IEventAggregator>(new EventAggregator());
        container.RegisterInstance<IRegionManager>(new RegionManager(container));
        container.RegisterInstance(LogManager.GetLogger(typeof(App)));

        // the data first: the view models read the cache when they are created
        var dataModule = new DataModule();
        dataModule.RegisterTypes(container);
        dataModule.OnInitialized(container);

        var cache = container.Resolve<ICache>();
        var loaded = new TaskCompletionSource();
        cache.Updated += (s, a) => loaded.TrySetResult();
        if (cache.CurrentSaison is null)
        {
            await loaded.Task;
        }

        var shell = new Shell();
        var modules = new[] { typeof(StatusBarModule), typeof(ClubModule), typeof(ComparisonModule), typeof(MenuModule), typeof(HistoryModule), typeof(StatisticsModule), typeof(SpieltagModule) }
            .Select(type => (IModule)container.Resolve(type)).ToList();
        modules.ForEach(module => module.RegisterTypes(container));
        modules.ForEach(module => module.OnInitialized(container));

        // the first load finished before the modules existed: let their view models (the status bar's
        // news) react to the loaded data once
        cache.Updated?.Invoke(cache, EventArgs.Empty);

        MainWindow = shell;
        shell.Show();
    }
}
