/*
 * Registers ClubView, backed by ClubViewModel, for Prism region navigation under its type name;
 * initialization does nothing.
 */
using Club.ViewModels;
using Club.Views;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Modularity;

namespace Club;

public class ClubModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<ClubView, ClubViewModel>();
    }
}
