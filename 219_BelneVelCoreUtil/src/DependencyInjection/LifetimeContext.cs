/*
 * Wraps an IExtendedContainer so that every registration made through it is also pushed onto a
 * stack, and Dispose unregisters those entries from the container. While the context lives, its
 * entries are the newest, so the container's lookups prefer them over earlier registrations of the
 * same service. Once they are removed, the earlier registrations take effect again.
 */
namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Registers services in a container for the time of a using block; disposing removes them
    /// again (last registered first).
    /// </summary>
    public class LifetimeContext : ILifetimeContext
    {
        private readonly IExtendedContainer container;

        /// <summary>
        /// Holds only entries made through this context; entries registered directly on the
        /// container are never touched.
        /// </summary>
        private readonly Stack<IContainerEntry> entries = new Stack<IContainerEntry>();

        public LifetimeContext(IExtendedContainer container)
        {
            this.container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IContainerEntry Register<T>(T instance) where T : class
        {
            return this.Remember(this.container.Register<T>(instance));
        }

        public IContainerEntry Register<T>(object instance) where T : class
        {
            return this.Remember(this.container.Register<T>(instance));
        }

        public IContainerEntry Register<T>(Func<IContainer, object> handler) where T : class
        {
            return this.Remember(this.container.Register<T>(handler));
        }

        public IContainerEntry Register<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService
        {
            return this.Remember(this.container.Register<TService, TImplementation>());
        }

        /// <summary>Registers an implementation type with the given lifetime (e.g. one instance per context).</summary>
        public IContainerEntry Register<TService, TImplementation>(Lifetime lifetime)
            where TService : class
            where TImplementation : class, TService
        {
            // Goes through the overload above, so the entry is remembered before its lifetime is
            // set.
            IContainerEntry entry = this.Register<TService, TImplementation>();
            entry.WithLifetime(lifetime);
            return entry;
        }

        public IContainerEntry Register<TService, TImplementation>(TImplementation instance)
            where TService : class
            where TImplementation : class, TService
        {
            // The instance is registered under TService, not under its own type.
            return this.Remember(this.container.Register<TService>(instance));
        }

        public void Dispose()
        {
            // A second Dispose finds the stack empty and does nothing.
            while (this.entries.Count > 0)
            {
                this.container.Unregister(this.entries.Pop());
            }
        }

        private IContainerEntry Remember(IContainerEntry entry)
        {
            this.entries.Push(entry);
            return entry;
        }
    }
}
