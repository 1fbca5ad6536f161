/*
 * Finds simulation components in the application's world by a cell path stored in their
 * properties, and reads a hidden flag from domain object properties. Path matching compares
 * case-insensitively against string properties read by name from each component.
 */
namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
    using System;
    using System.Linq;
    using BelneVel.Atoms;

    using LanviTix.AtomsUtils;

    using TelveVo.Create3D;

    internal static class SimComponentUtil
    {
        internal const string WoVDeviceControllerSystemPathPropertyName = "WoVDeviceControllerSystemPath";
        private const string WoVSystemPathPropertyName = "WoVSystemPath";

        public static ISimComponent GetSimComponent(this IApplication application, string relativeCellPath)
        {
            // The controller lookup runs first. Only when it finds nothing does a plain system
            // path match follow, and that match also accepts components with Inputs or Outputs
            // behaviors.
            var component = application.GetSimComponentForController(relativeCellPath);
            if (component != null)
            {
                return component;
            }

            component = application.World.Components.FirstOrDefault(x =>
                relativeCellPath.Equals(GetWoVSystemPath(x, WoVSystemPathPropertyName),
                    StringComparison.OrdinalIgnoreCase));

            return component;
        }

        public static ISimComponent GetSimComponentForController(this IApplication application, string relativeCellPath)
        {
            foreach (var component in application.World.Components)
            {
                // A component qualifies if either its system path or its device controller system
                // path equals the given path.
                var systemPath = relativeCellPath.Equals(GetWoVSystemPath(component, WoVSystemPathPropertyName),
                    StringComparison.OrdinalIgnoreCase);
                var controllerSystemPath = relativeCellPath.Equals(
                    GetWoVSystemPath(component, WoVDeviceControllerSystemPathPropertyName),
                    StringComparison.OrdinalIgnoreCase);

                var found = systemPath || controllerSystemPath;
                if (!found)
                {
                    continue;
                }

                // Matches that carry an Inputs or an Outputs behavior are skipped and the search
                // goes on; for example, a match with Inputs is passed over for a later match with
                // neither.
                if (component.Behaviors.All(x => x.Name != "Inputs") && component.Behaviors.All(x => x.Name != "Outputs"))
                {
                    return component;
                }
            }

            return null;
        }

        public static bool IsHiddenInDeviceTree(this INamedDomainObject domainObject)
        {
            var propertiesRoot = domainObject.PropertiesRoot;
            if (propertiesRoot == null)
            {
                return false;
            }

            // Passes false as the default when reading HideFromUser.
            return propertiesRoot.GetValue("HideFromUser", false);
        }

        private static string GetWoVSystemPath(IPropertyContainer container, string propertyName)
        {
            // The name comparison here is exact and case-sensitive; a null or blank value gives an
            // empty string.
            var wovSysPathProp = container.Properties.FirstOrDefault(p =>
                p.Name == propertyName);
            if (wovSysPathProp?.Value != null && !string.IsNullOrWhiteSpace(wovSysPathProp.Value.ToString()))
            {
                return wovSysPathProp.Value.ToString();
            }

            return string.Empty;
        }
    }
}
