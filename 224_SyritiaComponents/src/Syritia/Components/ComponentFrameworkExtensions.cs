using System;
using System.ComponentModel;

namespace Syritia.Components
{
    /// <summary>
    /// Typed access to the services and components of the framework.
    /// </summary>
    public static class ComponentFrameworkExtensions
    {
        public static T GetService<T>(this ISyritiaComponentFramework componentFramework) where T : class
        {
            return componentFramework.GetService(typeof(T)) as T;
        }

        public static T GetComponent<T>(this ISyritiaComponentFramework componentFramework, string name) where T : class
        {
            return componentFramework.GetComponent(name) as T;
        }

        /// <summary>
        /// Gets the named component as the service, or the service the component offers.
        /// </summary>
        public static T GetServiceFromComponent<T>(this ISyritiaComponentFramework componentFramework, string name) where T : class
        {
            IComponent component = componentFramework.GetComponent(name);
            return component as T ?? (component as IServiceProvider)?.GetService(typeof(T)) as T;
        }
    }
}
