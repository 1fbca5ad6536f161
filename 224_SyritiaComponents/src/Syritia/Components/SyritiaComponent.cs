using System;
using System.Collections;
using System.ComponentModel;

namespace Syritia.Components
{
    /// <summary>
    /// Base of the components the framework creates from its configuration. A component reaches the
    /// framework and the other components' services through its site.
    /// </summary>
    public class SyritiaComponent : Component, ISyritiaCommandProvider
    {
        /// <summary>
        /// Gets the commands of this component; none unless a component overrides it.
        /// </summary>
        public virtual IEnumerable Commands
        {
            get
            {
                return new Command[0];
            }
        }

        /// <summary>
        /// Gets the framework that created this component.
        /// </summary>
        public ISyritiaComponentFramework ComponentFramework
        {
            get
            {
                return this.GetService(typeof(ISyritiaComponentFramework)) as ISyritiaComponentFramework;
            }
        }

        public ISyritiaConfigurationService ConfigurationService
        {
            get
            {
                return this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            }
        }

        public ICommonResourceService2 CommonResourceService
        {
            get
            {
                return this.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
            }
        }

        /// <summary>
        /// Called by the framework after all components are created, in the order of the configuration.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Gets a service of the framework or of another component, or null.
        /// </summary>
        public T GetService<T>() where T : class
        {
            return this.GetService(typeof(T)) as T;
        }

        /// <summary>
        /// Gets a service that must exist.
        /// </summary>
        /// <exception cref="ServiceNotFoundException">No component offers the service.</exception>
        public T GetServiceSafe<T>() where T : class
        {
            return this.GetService<T>() ?? throw new ServiceNotFoundException(typeof(T).Name);
        }
    }
}
