/*
 * Declares the central access-rights service. It exposes the loaded providers and returns an
 * object's rights filtered, for the current tool or for a given tool guid. It tests single rights
 * on an object or on an AccessRights value that was already computed, and it writes rights for one
 * tool or several.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;

namespace BelneVel.AtomsServices.AccessRights;

public interface IAccessRightsManager
{
    /// <summary>
    /// Returns the <see cref="System.Guid"/> of the current tool.
    /// </summary>
    Guid CurrentTool { get; }

    ICollection<IAccessRightsProvider> Providers { get; }

    /// <summary>
    /// Marked [NotNull], so callers must pass an object.
    /// </summary>
    IEnumerable<IAccessRight> GetAccessRightList([NotNull]IDomainObject domainObject);

    AccessRights GetAccessRights(IDomainObject domainObject, AccessRightsFilter rightsOfInterest);
    AccessRights GetAccessRights(IDomainObject domainObject);

    AccessRights GetAccessRightsForTool(IDomainObject domainObject, Guid toolGuid);

    bool HasAccessRights(IDomainObject domainObject);

    bool IsExpandable(IDomainObject domainObject);
    bool IsExpandable(AccessRights accessRights);
    bool IsRestorable(IDomainObject domainObject);
    bool IsRestorable(AccessRights accessRights);
    bool IsVisible(IDomainObject domainObject);
    bool IsVisible(AccessRights accessRights);
    bool IsWritable(IDomainObject domainObject);
    bool IsWritable(AccessRights accessRights);

    /// <summary>
    /// Takes one mask of rights to clear and another of rights to add, so a single call can do
    /// both.
    /// </summary>
    void SetAccessRightsForTool(IDomainObject domainObject, Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet);
    void SetAccessRightsForTools(IDomainObject domainObject, IList<AccessRightEntry> accessRightsList);
}
