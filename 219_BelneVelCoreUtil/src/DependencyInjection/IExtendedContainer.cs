namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;
    using System.Collections.Generic;

    public interface IExtendedContainer : IContainer
    {
        /// <summary>
        /// Sets the properties marked with <see cref="DependencyAttribute"/> from the container.
        /// </summary>
        void BuildUp(object instance);

        IEnumerable<object> ResolveAll(Type service);

        IContainerEntry RegisterInstance<TService, TImplementation>(TImplementation instance)
            where TService : class
            where TImplementation : class, TService;

        IContainerEntry RegisterService<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService;

        /// <summary>
        /// Removes a registration; the service resolves again as before it was registered.
        /// </summary>
        void Unregister(IContainerEntry entry);
    }
}
