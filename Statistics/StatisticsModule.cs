/*
 * Prism module that registers StatisticsView for region navigation, with StatisticsViewModel as
 * its view model, and does no further work once the module is initialized.
 */
using System.Windows;
using Bundesliga.Interfaces.Infrastructure;
using Bundesliga.Windows.Shared;
using Bundesliga.Windows.Shared.UX;
using Bundesliga.Wpf.Infrastructure.Services;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;
using Statistics.ViewModels;
using Statistics.Views;

namespace Statistics {
	public class StatisticsModule : IModule
	{
		public void OnInitialized(IContainerProvider containerProvider) { }

		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			containerRegistry.RegisterForNavigation<StatisticsView, StatisticsViewModel>();
		}
	}
}
