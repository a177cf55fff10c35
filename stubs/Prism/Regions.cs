// Stand-in for Prism's regions: a region is a ContentControl, which shows its active view, or an
// ItemsControl, which shows all its views. A control becomes a region when the RegionName attached
// property is set on it.
using System.Windows;
using System.Windows.Controls;
using Prism.Ioc;

namespace Prism.Navigation.Regions;

public interface IRegionManager
{
    /// <summary>
    /// Activates the view of that type name in the region, or creates the view registered for
    /// navigation under that name, with its view model, adds it and activates it.
    /// </summary>
    void RequestNavigate(string regionName, Uri source);

    /// <summary>
    /// Adds the view from the factory to the region as soon as the region exists.
    /// </summary>
    void RegisterViewWithRegion(string regionName, Func<IContainerProvider, object> getContentDelegate);
}

public static class IRegionManagerExtensions
{
    public static IRegionManager RegisterViewWithRegion(this IRegionManager regionManager, string regionName, Func<object> getContentDelegate)
    {
        regionManager.RegisterViewWithRegion(regionName, _ => getContentDelegate());
        return regionManager;
    }

    public static IRegionManager RegisterViewWithRegion<TView>(this IRegionManager regionManager, string regionName)
    {
        regionManager.RegisterViewWithRegion(regionName, container => container.Resolve(typeof(TView)));
        return regionManager;
    }
}

public class RegionManager : IRegionManager
{
    private static RegionManager? _current;

    private readonly IContainerProvider _container;
    private readonly Dictionary<string, Region> _regions = new();
    private readonly Dictionary<string, List<Func<IContainerProvider, object>>> _registrations = new();

    public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
        "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

    public RegionManager(IContainerProvider container)
    {
        _container = container;
        _current = this;
    }

    public static string GetRegionName(DependencyObject element) => (string)element.GetValue(RegionNameProperty);

    public static void SetRegionName(DependencyObject element, string value) => element.SetValue(RegionNameProperty, value);

    private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        _current?.AddRegion((string)e.NewValue, (Control)element);
    }

    private void AddRegion(string regionName, Control host)
    {
        var region = new Region(host);
        _regions[regionName] = region;

        if (_registrations.TryGetValue(regionName, out var factories))
        {
            foreach (var factory in factories)
            {
                region.Add(WireViewModel(factory(_container), null));
            }
        }
    }

    public void RegisterViewWithRegion(string regionName, Func<IContainerProvider, object> getContentDelegate)
    {
        if (!_registrations.TryGetValue(regionName, out var factories))
        {
            _registrations[regionName] = factories = new List<Func<IContainerProvider, object>>();
        }

        factories.Add(getContentDelegate);

        if (_regions.TryGetValue(regionName, out var region))
        {
            region.Add(WireViewModel(getContentDelegate(_container), null));
        }
    }

    public void RequestNavigate(string regionName, Uri source)
    {
        if (!_regions.TryGetValue(regionName, out var region))
        {
            return;
        }

        var viewName = source.OriginalString;
        var view = region.Views.FirstOrDefault(v => v.GetType().Name == viewName);

        if (view is null)
        {
            if (!NavigationRegistrations.Views.TryGetValue(viewName, out var registration))
            {
                return;
            }

            view = WireViewModel(_container.Resolve(registration.View), registration.ViewModel);
            region.Add(view);
        }

        region.Activate(view);
    }

    /// <summary>
    /// Gives a view without DataContext its view model: the given one, else the one its name
    /// gives (Views.XView -> ViewModels.XViewModel).
    /// </summary>
    private object WireViewModel(object view, Type? viewModelType)
    {
        if (view is FrameworkElement element && element.ReadLocalValue(FrameworkElement.DataContextProperty) == DependencyProperty.UnsetValue)
        {
            var type = view.GetType();
            viewModelType ??= type.Assembly.GetType(type.FullName!.Replace(".Views.", ".ViewModels.") + "Model");

            if (viewModelType is not null)
            {
                element.DataContext = _container.Resolve(viewModelType);
            }
        }

        return view;
    }

    private class Region(Control host)
    {
        public List<object> Views { get; } = new();

        public void Add(object view)
        {
            Views.Add(view);

            if (host is ItemsControl itemsControl)
            {
                itemsControl.Items.Add(view);
            }
            else if (host is ContentControl { Content: null } contentControl)
            {
                contentControl.Content = view;
            }
        }

        public void Activate(object view)
        {
            if (host is ContentControl contentControl)
            {
                contentControl.Content = view;
            }
        }
    }
}
