/*
 * Decides whether a domain object is reachable through at least one of three known tools. Objects
 * owned by a property description are judged by their parent instead, and objects with no access
 * rights recorded count as accessible.
 */
namespace BelneVel.Diff.Extensions {
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Atoms;
    using BelneVel.AtomsServices.AccessRights;

    using Syritia.ObjectStore.DomainObjects;

    

    public static class AccessRightsExtensions {
        public static bool EvaluateAccessRightsForAllKnownTools(this IDomainObject domainObject, IAccessRightsManager accessRightsManager) {
            // Recurses up the parent chain while the parent is a property description, so the
            // first non-property-description ancestor decides the result.
            if (domainObject != null && domainObject.Parent is IPropertyDescription) {
                return domainObject.Parent.EvaluateAccessRightsForAllKnownTools(accessRightsManager);
            }

            // No access rights recorded means unrestricted, so the answer is true without asking
            // about any tool.
            if (accessRightsManager.HasAccessRights(domainObject) == false) {
                return true;
            }

            var accessRights = new List<AccessRights>();
            accessRights.Add(accessRightsManager.GetAccessRightsForTool(domainObject, KnownTools.CatalogEditor));
            accessRights.Add(accessRightsManager.GetAccessRightsForTool(domainObject, KnownTools.SmartHMI));
            accessRights.Add(accessRightsManager.GetAccessRightsForTool(domainObject, KnownTools.WorkVisual));

            return HasRights(accessRightsManager, accessRights);
        }

        private static bool HasRights(IAccessRightsManager accessRightsManager, IEnumerable<AccessRights> accessRights) {
            // One right for one tool is enough; for example, only restorable in WorkVisual still
            // returns true.
            return accessRights.Any(accessRightsManager.IsVisible) || accessRights.Any(accessRightsManager.IsWritable)
                    || accessRights.Any(accessRightsManager.IsRestorable);
        }
    }
}
