/*
 * Prism module that registers the menu view and its view model for region navigation. The
 * container supplies the shared cache and the event aggregator through the constructor, and the
 * module keeps both for its lifetime.
 */
using Bundesliga.Interfaces.Payloads;
using Bundesliga.Wpf.Infrastructure;
using Bundesliga.Windows.Shared.EventArguments;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.Services;
using Bundesliga.Windows.Shared.UX;
using Menu.ViewModels;
using Menu.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;
using System;
using System.Windows.Controls;

namespace Menu
{
   public partial class MenuModule : IModule
   {
      private readonly ICache _cache;
      private readonly IEventAggregator _eventAggregator;
      private Random _random = new Random();

      public MenuModule(ICache cache, IEventAggregator eventAggregator)
      {
         _cache = cache;
         _eventAggregator = eventAggregator;
      }

      public void RegisterTypes(IContainerRegistry containerRegistry)
      {
         // Prism keys this registration by the view's type name, so a region navigates here with
         // "MenuView", and MenuViewModel is paired with the view.
         containerRegistry.RegisterForNavigation<MenuView, MenuViewModel>();
      }

      public void OnInitialized(IContainerProvider containerProvider)
      {
         var regionManager = containerProvider.Resolve<IRegionManager>();
         void Navigate(string viewName) => regionManager.RequestNavigate(RegionNames.MainContentRegion, new Uri(viewName, UriKind.Relative));

         regionManager.RequestNavigate(RegionNames.MainMenuRegion, new Uri(ViewNames.MENU_VIEW, UriKind.Relative));

         // each entry navigates first, so that the view model exists when its data is published
         regionManager.AddMenuItem(RegionNames.MenuRegion, "Spieltag", () =>
         {
            Navigate(ViewNames.SPIELTAG_VIEW);
            _eventAggregator.GetEvent<PubSubEvent<SpieltagViewEventArgs>>().Publish(new SpieltagViewEventArgs(_cache.CurrentSaison));
         });
         regionManager.AddMenuItem(RegionNames.MenuRegion, "Historie", () => Navigate(ViewNames.HISTORY_VIEW));
         regionManager.AddMenuItem(RegionNames.MenuRegion, "Verein", () => Navigate(ViewNames.CLUB_VIEW));
         void Vergleich()
         {
            var spiel = _cache.Spiele.ElementAt(_random.Next(_cache.Spiele.Count()));
            Navigate(ViewNames.COMPARISON_VIEW);
            _eventAggregator.GetEvent<PubSubEvent<ComparisonData>>().Publish(new ComparisonData(spiel, spiel.SaisonEntity));
         }
         regionManager.AddMenuItem(RegionNames.MenuRegion, "Vergleich", Vergleich);
         regionManager.AddMenuItem(RegionNames.MenuRegion, "Statistik", () => Navigate(ViewNames.STATISTICS_VIEW));
         regionManager.AddMenuItem(RegionNames.MenuRegion, "Daten aktualisieren", () => containerProvider.Resolve<IDbUpdateService>().Update());

         // the start screen is the comparison (ComparisonModule puts it into the main region): give it its data as the entry does
         Vergleich();
      }
   }
}
