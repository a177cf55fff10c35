using System;
using Bundesliga.Windows.Shared.UX;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace StatusBar;

public class StatusBarModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<IRegionManager>()
            .RequestNavigate(RegionNames.StatusBarRegion, new Uri("StatusBarView", UriKind.Relative));
    }
}
