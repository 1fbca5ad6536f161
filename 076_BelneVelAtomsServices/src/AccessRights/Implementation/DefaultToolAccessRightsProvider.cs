/*
 * Tool-domain provider named "DefaultTool" that reads tool access rights stored on domain objects.
 * A query without an identifier uses the application's current tool guid as the identifier. The
 * identified query searches the object and its ancestors for a tool-mode entry with that
 * identifier and converts its Mode to AccessRights. When nothing is stored, it falls back to fixed
 * defaults per known tool.
 */
using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.AccessRights.Implementation
{
    public class DefaultToolAccessRightsProvider : AccessRightsProvider
    {
        public DefaultToolAccessRightsProvider([NotNull]IObjectStore objectStore)
            : base(objectStore, "DefaultTool")
        {
        }

        public override AccessRightsDomain ProviderType => AccessRightsDomain.Tool;

        public override AccessRights GetAccessRights(IDomainObject domainObject, AccessRightsFilter rightsOfInterest)
        {
            // default "tool id" is the current WorkVisual tool guid
            return GetAccessRights(domainObject, rightsOfInterest, BelneVel.AFApplicationCore.TheApplication.CurrentToolGuid.ToString());
        }

        public override AccessRights GetAccessRights([NotNull]IDomainObject domainObject, AccessRightsFilter rightsOfInterest, string identifier)
        {
            #region Parameter checks

            if (domainObject == null)
            {
                throw new ArgumentNullException(nameof(domainObject));
            }

            #endregion

            // default search mode is to search hierarchically
            var accessRight = GetAccessRight(domainObject, true, BelneVel.Atoms.AccessRightMode.Tool, identifier);
            // A stored entry found on the object or an ancestor decides the result; the defaults
            // apply only when no such entry exists.
            if (accessRight != null)
            {
                return AccessRightsConverter.ConvertAccessRights(accessRight.Mode);
            }

            return GetDefaultAccessRights(identifier);
        }

        /// <summary>
        /// Compares identifier with the string form of the known tool values. Only SmartHMI gets a
        /// right (GrantRestorable); CatalogEditor, WorkVisual and any other or null identifier get
        /// None.
        /// </summary>
        private static AccessRights GetDefaultAccessRights(string identifier)
        {
            // Return access rights of undefined tools => default to "None"
            if (identifier == KnownTools.CatalogEditor.ToString())
            {
                return AccessRights.None;
            }

            if (identifier == KnownTools.WorkVisual.ToString())
            {
                return AccessRights.None;
            }

            if (identifier == KnownTools.SmartHMI.ToString())
            {
                return AccessRights.GrantRestorable;
            }

            return AccessRights.None;
        }
    }
}
