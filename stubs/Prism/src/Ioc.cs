// Stand-in for Prism's container abstraction (Prism.Ioc, Prism.Modularity) and its Unity
// adapter (Prism.Unity), which no package registry serves. It works over the Unity container.
using System;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;

namespace Prism.Ioc
{
    /// <summary>What a module uses to register its types.</summary>
    public interface IContainerRegistry
    {
        /// <summary>A new TTo on every resolve of TFrom.</summary>
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        /// <summary>One TTo for the container's lifetime.</summary>
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry RegisterInstance<TInterface>(TInterface instance);
    }

    /// <summary>What a module uses to resolve types once all are registered.</summary>
    public interface IContainerProvider
    {
        T Resolve<T>();

        object Resolve(Type type);
    }

    public static class ContainerExtensions
    {
        /// <summary>The Unity container under a provider made by UnityContainerExtension.</summary>
        public static IUnityContainer GetContainer(this IContainerProvider provider) => ((Unity.UnityContainerExtension)provider).Instance;
    }
}

namespace Prism.Unity
{
    /// <summary>Registry and provider over one Unity container.</summary>
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            Instance.RegisterType<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            Instance.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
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
}

namespace Prism.Modularity
{
    /// <summary>A part of the program: registers its types, then starts once all are registered.</summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }
}
