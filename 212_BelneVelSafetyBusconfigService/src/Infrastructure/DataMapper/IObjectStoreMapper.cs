/*
 * Maps an object store domain object to a T; T is covariant, so a mapper of a derived type can
 * stand in for one of its base type.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.SafetyBusconfigService.Infrastructure.DataMapper
{
    internal interface IObjectStoreMapper<out T>
    {
        #region Public methods

        T Map(IDomainObject domainObject);

        #endregion
    }
}
