// Stand-in for Prism's container abstraction, over the Unity container.
using Unity;

namespace Prism.Ioc;

public interface IContainerRegistry
{
    IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

    IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

    IContainerRegistry RegisterInstance<TInterface>(TInterface instance);
}

public interface IContainerProvider
{
    T Resolve<T>();

    object Resolve(Type type);
}

public class UnityContainerExtension : IContainerRegistry, IContainerProvider
{
    public IUnityContainer Instance { get; } = new UnityContainer();

    public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
    {
        Instance.RegisterType<TFrom, TTo>();
        return this;
    }

    public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
    {
        Instance.RegisterSingleton<TFrom, TTo>();
        return this;
    }

    public IContainerRegistry RegisterInstance<TInterface>(TInterface instance)
    {
        Instance.RegisterInstance(instance);
        return this;
    }

    public T Resolve<T>() => Instance.Resolve<T>();

    public object Resolve(Type type) => Instance.Resolve(type);
}

/// <summary>
/// Views registered for navigation, by the view's type name.
/// </summary>
public static class NavigationRegistrations
{
    public static Dictionary<string, (Type View, Type ViewModel)> Views { get; } = new();
}

public static class ContainerExtensions
{
    public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry)
    {
        NavigationRegistrations.Views[typeof(TView).Name] = (typeof(TView), typeof(TViewModel));
    }

    public static T? TryResolve<T>(this IContainerProvider containerProvider)
    {
        try
        {
            return containerProvider.Resolve<T>();
        }
        catch (ResolutionFailedException)
        {
            return default;
        }
    }
}
