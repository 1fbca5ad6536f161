/*
 * A single named source of access rights, tagged with the domain it covers; it can be queried with
 * a filter, optionally with an identifier.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.AccessRights;

public interface IAccessRightsProvider
{
    string Name { get; }
    AccessRightsDomain ProviderType { get; }

    AccessRights GetAccessRights(IDomainObject domainObject, AccessRightsFilter rightsOfInterest);
    AccessRights GetAccessRights(IDomainObject domainObject, AccessRightsFilter rightsOfInterest, string identifier);
}
