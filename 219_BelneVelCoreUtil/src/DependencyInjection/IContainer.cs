namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;

    /// <summary>
    /// Dependency-injection container: services are registered by type (as implementation type,
    /// instance or factory) and resolved with their constructor arguments.
    /// </summary>
    public interface IContainer
    {
        object Create(Type type);

        T Create<T>() where T : class;

        object Resolve(Type service);

        T Resolve<T>() where T : class;

        object ResolveNamed(Type service, string name);

        T ResolveNamed<T>(string name) where T : class;

        IContainerEntry Register(Type service, Func<IContainer, object> handler);

        IContainerEntry Register<T>(Func<IContainer, object> handler) where T : class;

        IContainerEntry Register(Type service, object implementation);

        IContainerEntry Register(Type service, Type implementation);

        IContainerEntry Register<T>(object implementation) where T : class;

        IContainerEntry Register<TService, TImplementation>()
            where TService : class
            where TImplementation : class;
    }
}
