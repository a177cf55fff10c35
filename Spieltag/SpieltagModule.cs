using Prism.Ioc;
using Prism.Modularity;
using Spieltag.ViewModels;
using Spieltag.Views;

namespace Spieltag;

public class SpieltagModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<SpieltagView, SpieltagViewModel>();
    }
}
