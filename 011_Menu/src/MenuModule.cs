/*
 * Prism module that registers the menu view and its view model for region navigation. The
 * container supplies the shared cache and the event aggregator through the constructor, and the
 * module keeps both for its lifetime.
 */
using Bundesliga.Wpf.Infrastructure.UX;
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
   }
}
