/*
 * Base class for access-rights providers: it holds the object store and the provider name and
 * leaves the rights queries to subclasses. Its static helpers read the IAccessRight entries stored
 * on domain objects. GetAccessRightsFromObject reads the AccessRights list of a named object, a
 * properties node or a property description. GetAccessRightList and GetAccessRight build on it
 * and, when searching recursively, climb through parents that are named objects or properties
 * nodes until something is found. CountBits backs the check that GetAccessRight gets exactly one
 * domain.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.AccessRights.Implementation;

public abstract class AccessRightsProvider : IAccessRightsProvider
{
    #region Constructor

    /// <summary>
    /// A null store is rejected here, so subclasses can use ObjectStore without checking it; the
    /// name is not validated.
    /// </summary>
    protected AccessRightsProvider(IObjectStore objectStore, string name)
    {
        if (objectStore == null)
        {
            throw new ArgumentNullException(nameof(objectStore));
        }

        ObjectStore = objectStore;
        Name = name;
    }

    #endregion

    #region IAccessRightsProvider interface

    public string Name { get; private set; }

    public abstract AccessRightsDomain ProviderType { get; }

    public abstract AccessRights GetAccessRights(IDomainObject domainObject, AccessRightsFilter rightsOfInterest);

    public abstract AccessRights GetAccessRights(IDomainObject domainObject, AccessRightsFilter rightsOfInterest, string identifier);

    #endregion

    #region internal parts

    protected IObjectStore ObjectStore { get; private set; }

    /// <summary>
    /// Returns the list of the nearest object, starting with domainObject, whose list is non-empty.
    /// When the climb stops at the root or at a parent of another kind, the last list read is
    /// returned, and it may be empty.
    /// </summary>
    internal static IDomainObjectList<IAccessRight> GetAccessRightList([NotNull]IDomainObject domainObject, bool searchRecursive)
    {
        #region Parameter checks 

        if (domainObject == null)
        {
            throw new ArgumentNullException(nameof(domainObject));
        }

        #endregion

        // first we look for access rights in the passed domain object
        var accessRights = GetAccessRightsFromObject(domainObject);
        if (accessRights != null && accessRights.Count > 0)
        {
            return accessRights;
        }

        // uhh, nothing found on given object, so let's check it's parent
        if (searchRecursive)
        {
            var parent = domainObject.Parent;
            if (parent != null)
            {
                // Only these two kinds are followed upward; a parent that is only a property
                // description ends the search.
                if (parent is INamedDomainObject || parent is IPropertiesNode)
                {
                    accessRights = GetAccessRightList(parent, true);
                }
            }
        }

        return accessRights;
    }

    /// <summary>
    /// Returns the first entry whose Mode holds the requested domain bit and whose Identifier
    /// equals identifier. The comparison is ordinal string equality, so null matches only null. The
    /// object is checked first, then, if searchRecursive, its qualifying ancestors; the result is
    /// null when nothing matches.
    /// </summary>
    internal static IAccessRight GetAccessRight([NotNull]IDomainObject domainObject, bool searchRecursive, AccessRightMode accessRightDomain, string identifier)
    {
        #region Parameter checks 

        if (domainObject == null)
        {
            throw new ArgumentNullException(nameof(domainObject));
        }

        // Rejects any value that has bits outside AccessRightMode.DomainMask.
        if ((accessRightDomain & AccessRightMode.DomainMask) != accessRightDomain)
        {
            throw new ArgumentException(string.Format("The accessRightDomain must only define a access rights domain! Currently: {0}", accessRightDomain));
        }

        // Exactly one bit must be set, so a zero domain and a combination of domains both fail
        // here.
        if (CountBits(accessRightDomain) != 1)
        {
            throw new ArgumentException(string.Format("The accessRightDomain must define exactly one access rights domain! Currently: {0}", accessRightDomain));
        }

        #endregion

        // first we look for access rights in the passed domain object
        var accessRights = GetAccessRightsFromObject(domainObject);
        IAccessRight accessRight = null;

        if (accessRights != null)
        {
            // Mode is masked so that only its domain bits are compared with the requested domain.
            accessRight = accessRights.FirstOrDefault(ar => ((ar.Mode & accessRightDomain) & AccessRightMode.DomainMask) != 0 && ar.Identifier == identifier);
            if (accessRight != null)
            {
                return accessRight;
            }
        }

        // uhh, nothing found on given object, so let's check it's parent
        if (searchRecursive)
        {
            var parent = domainObject.Parent;
            var parentNamedObject = parent as INamedDomainObject;
            var parentPropertiesNode = parent as IPropertiesNode;

            if (parentNamedObject != null || parentPropertiesNode != null)
            {
                accessRight = GetAccessRight(parent, true, accessRightDomain, identifier);
            }
        }

        return accessRight;
    }

    /// <summary>
    /// Counts set bits by clearing the lowest set bit each round with value &amp; (value - 1). For
    /// example, 0b1010 becomes 0b1000, then 0, giving 2; the loop runs once per set bit.
    /// </summary>
    internal static int CountBits(AccessRightMode accessRightMode)
    {
        ulong value = (ulong)accessRightMode;
        int count = 0;

        while (value != 0)
        {
            value &= value - 1;
            count++;
        }
        return count;
    }

    /// <summary>
    /// Any other object type throws InvalidOperationException, so the helpers above accept only
    /// these three kinds; they still guard against a null list.
    /// </summary>
    private static IDomainObjectList<IAccessRight> GetAccessRightsFromObject(IDomainObject domainObject)
    {
        IDomainObjectList<IAccessRight> accessRights;

        var namedObject = domainObject as INamedDomainObject;
        var propertiesNode = domainObject as IPropertiesNode;
        var propertyDescription = domainObject as IPropertyDescription;

        if (namedObject != null)
        {
            accessRights = namedObject.AccessRights;
        }
        else if (propertiesNode != null)
        {
            accessRights = propertiesNode.AccessRights;
        }
        else if (propertyDescription != null)
        {
            accessRights = propertyDescription.AccessRights;
        }
        else
        {
            throw new InvalidOperationException("The domainObject is of invalid type: " + domainObject.GetType().Name);
        }

        return accessRights;
    }

    #endregion
}
