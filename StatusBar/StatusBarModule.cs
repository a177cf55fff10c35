/*
 * Plugs the status bar into a Prism application: it registers the view, its view model and a news
 * repository, then shows the view in its region.
 */
using System;
using Bundesliga.Services.NewsService;
using Bundesliga.Windows.Shared.UX;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;
using StatusBar.ViewModels;
using StatusBar.Views;

namespace StatusBar;

public class StatusBarModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
        // Prism calls RegisterTypes first, so "StatusBarView" resolves here.
        containerProvider.Resolve<IRegionManager>()
            .RequestNavigate(RegionNames.StatusBarRegion, new Uri("StatusBarView", UriKind.Relative));
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<StatusBarView, StatusBarViewModel>();
        containerRegistry.Register<INewsRepository, NewsRepository>();
    }
}
