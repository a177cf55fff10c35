/*
 * Prism module that, once initialized, resolves the region manager and registers the comparison
 * view in the main content region; it registers no types.
 */
using Bundesliga.Windows.Shared.UX;
using Comparison.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace Comparison
{
	public class ComparisonModule : IModule
	{
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
			var regionManager = containerProvider.TryResolve<IRegionManager>();

			regionManager.RegisterViewWithRegion<ComparisonView>(RegionNames.MainContentRegion);
		}
	}
}
