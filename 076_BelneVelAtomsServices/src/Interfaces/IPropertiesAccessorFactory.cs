/*
 * Hands out an IPropertiesAccessor for a named domain object.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using BelneVel.Atoms;

    public interface IPropertiesAccessorFactory
    {
        #region methods

        IPropertiesAccessor GetPropertiesAccessor(INamedDomainObject domainObject);

        #endregion
    }
}
