using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.ProjectAnalysis.Ioc
{
    /// <summary>
    /// The factories registered for one service and name, with their lifetime.
    /// </summary>
    internal sealed class ContainerEntry : IContainerEntry
    {
        private readonly Container container;

        private object instance;

        private bool hasInstance;

        public ContainerEntry(Container container)
        {
            this.container = container;
            this.FactoryMethods = new Stack<Func<IContainer, object>>();
        }

        public Type ServiceType { get; set; }

        public string Name { get; set; }

        public Lifetime Lifetime { get; private set; }

        public Stack<Func<IContainer, object>> FactoryMethods { get; private set; }

        /// <summary>
        /// Gets the single instance; it is made by the same factory a transient entry calls, on first use.
        /// </summary>
        public object Instance
        {
            get
            {
                if (!this.hasInstance)
                {
                    this.instance = this.FactoryMethods.Last()(this.container);
                    this.hasInstance = true;
                }

                return this.instance;
            }
        }

        public ContainerEntry Clone()
        {
            return new ContainerEntry(this.container) { ServiceType = this.ServiceType, Name = this.Name, Lifetime = this.Lifetime };
        }

        public ILifetime Named(string name)
        {
            return this.container.Rename(this, name, this.FactoryMethods.Peek());
        }

        public void WithLifetime(Lifetime lifetime)
        {
            this.Lifetime = lifetime;
        }
    }
}
