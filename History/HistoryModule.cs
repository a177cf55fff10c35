/*
 * Registers HistoryView with HistoryViewModel for Prism region navigation when the module loads;
 * initialization does nothing.
 */
using History.ViewModels;
using History.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace History;

public class HistoryModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<HistoryView, HistoryViewModel>();
    }
}
