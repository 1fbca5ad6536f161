using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Defines an interface for interpolator extensions.
    /// </summary>
    public interface IInterpolatorExtension
    {
        /// <summary>
        /// Initializes the properties of the given interpolator.
        /// </summary>
        /// <param name="domainObject">The interpolator domain object.</param>
        void InitializeProperties(IDomainObject domainObject);
    }
}
