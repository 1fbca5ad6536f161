/*
 * Register ties a typed callback to a property path and returns the token that Unregister needs.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.PropertiesRootNotification
{
    public enum PropertyChangeType
    {
        Unknown,
        Removed,
        Added,
        Changed,
        // Names used by the drive configuration (159).
        Inserted = Added,
        /// <summary>
        /// These aliases have the same values as Added and Removed, so one switch cannot list both
        /// names.
        /// </summary>
        PropertyRemoved = Removed
    }

    public interface IPropertiesRootNotifier
    {
        RegistrationToken Register<T>(string pathToRegister, System.Action<T, PropertyChangeType> callback);
        void Unregister(RegistrationToken token);
    }
}
