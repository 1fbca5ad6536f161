namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;

    using JetBrains.Annotations;

    /// <summary>
    /// Generic helpers that give argument checks before registering with the container.
    /// </summary>
    public static class ContainerExtensions
    {
        /// <summary>
        /// Registers the instance.
        /// </summary>
        /// <typeparam name="TService">The type of the service.</typeparam>
        /// <typeparam name="TImplementation">The type of the implementation.</typeparam>
        /// <param name="container">The container instance.</param>
        /// <returns>An entry for the newly registered service in the container.</returns>
        /// <param name="instance">The instance of the implementation which shall be registered for the service.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="container"/> is null -or- <paramref name="instance"/> is null.
        /// </exception>
        public static IContainerEntry RegisterInstance<TService, TImplementation>([NotNull] this IContainer container, [NotNull] TImplementation instance)
            where TService : class
            where TImplementation : class, TService
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            return container.Register<TService>(instance);
        }

        /// <summary>
        /// Registers the service.
        /// </summary>
        /// <typeparam name="TService">The type of the service.</typeparam>
        /// <typeparam name="TImplementation">The type of the implementation.</typeparam>
        /// <param name="container">The container instance.</param>
        /// <returns>An entry for the newly registered service in the container.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="container"/> is null.</exception>
        public static IContainerEntry RegisterService<TService, TImplementation>([NotNull] this IContainer container)
            where TService : class
            where TImplementation : class, TService
        {
            // A null container throws here, before Register is called.
            return container == null ? throw new ArgumentNullException(nameof(container)) : container.Register<TService, TImplementation>();
        }
    }
}
