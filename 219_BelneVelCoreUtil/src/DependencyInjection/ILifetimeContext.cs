namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;

    /// <summary>
    /// Registrations that last only as long as the context.
    /// </summary>
    public interface ILifetimeContext : IDisposable
    {
        IContainerEntry Register<T>(T instance) where T : class;

        IContainerEntry Register<T>(Func<IContainer, object> handler) where T : class;

        IContainerEntry Register<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService;
    }
}
