using System;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms
{
    /// <summary>
    /// Reflection access to the declared properties of a domain object.
    /// </summary>
    public static class DomainObjectPropertyExtensions
    {
        /// <summary>
        /// Gets a property of a domain object by name: the one its class declares, else the one one of its
        /// interfaces declares (composition properties such as MasterDrive are declared on the interface).
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="propertyName">The property's name.</param>
        /// <returns>The property.</returns>
        /// <exception cref="ArgumentException">The object has no property of that name.</exception>
        public static PropertyInfo GetProperty(this IDomainObject domainObject, string propertyName)
        {
            if (domainObject == null)
            {
                throw new ArgumentNullException(nameof(domainObject));
            }

            var type = domainObject.GetType();
            var property = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public)
                ?? type.GetInterfaces().Select(i => i.GetProperty(propertyName)).FirstOrDefault(p => p != null);

            return property ?? throw new ArgumentException($"{type.Name} has no property {propertyName}.", nameof(propertyName));
        }
    }
}
