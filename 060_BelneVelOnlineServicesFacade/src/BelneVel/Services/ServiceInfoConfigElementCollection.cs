/*
 * Keeps the service entries of the section keyed by Name. The configuration system calls
 * CreateNewElement for each entry it reads and GetElementKey to key it.
 */
using System.Configuration;

namespace BelneVel.Services
{
    /// <summary>
    /// The services of the "servicesConfiguration" section, looked up by name.
    /// </summary>
    public class ServiceInfoConfigElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gives null when no entry has this name.
        /// </summary>
        public new ServiceInfoConfigElement this[string name] => (ServiceInfoConfigElement)BaseGet(name);

        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceInfoConfigElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ServiceInfoConfigElement)element).Name;
        }
    }
}
