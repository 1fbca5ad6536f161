using System;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;


namespace BelneVel.AtomsServices
{
    /// <summary>
    ///     A factory which provides the access to <see cref="IPropertiesAccessor" />.
    /// </summary>
    public class PropertiesAccessorFactory : IPropertiesAccessorFactory
    {
        private static PropertiesAccessorFactory instance;

        [NotNull]
        private readonly IObjectStore objectStore;

        private PropertiesAccessorFactory([NotNull] IObjectStore objectStore)
        {
            if (objectStore == null)
            {
                // Checked at run time as well, because [NotNull] is only an annotation.
                throw new ArgumentNullException("objectStore");
            }
            this.objectStore = objectStore;
        }

        public static IPropertiesAccessorFactory GetInstance(IObjectStore objectStore)
        {
            // The cached factory is reused only for the same objectStore; any other store replaces
            // it.
            if (instance != null && instance.objectStore == objectStore)
            {
                return instance;
            }
            return instance = new PropertiesAccessorFactory(objectStore);
        }

        /// <inheritdoc />
        /// <summary>
        ///     Creates a <see cref="IPropertiesAccessor" /> for the passed <see cref="INamedDomainObject" />.
        /// </summary>
        /// <param name="domainObject">The <see cref="INamedDomainObject" />.</param>
        /// <returns>The created <see cref="IPropertiesAccessor" />.</returns>
        public IPropertiesAccessor GetPropertiesAccessor(INamedDomainObject domainObject)
        {
            return new PropertiesAccessor(domainObject, objectStore);
        }
    }
}
