/*
 * Extension methods that find simulation components in the application's world. A component counts
 * as a robot when the first component sharing its VCID has a robot and it carries a cylinder
 * sensor behavior. It counts as a sensor component when it has a length, cylinder or path sensor
 * behavior and is not a robot. Controller lookups compare a component's
 * WoVDeviceControllerSystemPath property text with a controller identifier through the private
 * string overload of IsRobotComponent. The Where results are lazy LINQ queries that are evaluated
 * again against World.Components on each enumeration; only SimComponents returns a filled list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.Extension
{
    public static class ApplicationExtension
    {
        internal const string WoVDeviceControllerSystemPathPropertyName = "WoVDeviceControllerSystemPath";

        internal const string WoVSystemPathPropertyName = "WoVSystemPath";

        /// <summary>
        /// Returns the first component whose Name matches exactly, or null when none does.
        /// </summary>
        public static ISimComponent GetSimComponent(this IApplication application, string name)
        {
            return application.World.Components.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// A component qualifies when its WoVDeviceControllerSystemPath value equals
        /// controllerIdent and it has a robot with a controller; a null or empty controllerIdent
        /// never matches.
        /// </summary>
        public static ISimComponent GetSimRobotComponent(this IApplication application, string controllerIdent)
        {
            return application.World?.Components?.FirstOrDefault(c =>
                IsRobotComponent(controllerIdent, c.GetWoVSystemPath(WoVDeviceControllerSystemPathPropertyName)) &&
                c.GetRobot()?.RobotController != null);
        }

        public static IEnumerable<ISimComponent> GetSimComponents(this IApplication application, string controllerIdent)
        {
            return application.World?.Components?.Where(c => IsRobotComponent(controllerIdent, c.GetWoVSystemPath(WoVDeviceControllerSystemPathPropertyName)));
        }

        /// <summary>
        /// Checks only the first component carrying vcId, so with duplicate VCIDs a later robot
        /// component is not seen; gives false when none matches.
        /// </summary>
        public static bool IsRobotComponent(this IApplication application, string vcId)
        {
            return application.World?.Components?.FirstOrDefault(c => c.VCID == vcId)?.GetRobot() != null;
        }

        public static bool IsSimRobot(this IApplication application, ISimComponent simComponent)
        {
            return application.SimRobots().Any(x => x.VCID == simComponent.VCID);
        }

        /// <summary>
        /// Gets all robot components and other that have the other behaviors
        /// </summary>
        /// <param name="application">Instance of the current application</param>
        /// <returns>Returns all robot components and other</returns>
        public static IEnumerable<ISimComponent> SimComponents(this IApplication application)
        {
            var robots = new List<ISimComponent>();
            robots.AddRange(application.SimRobots());
            robots.AddRange(application.SimComponentsWithoutRobots());
            return robots;
        }

        /// <summary>
        /// Gets all components length, cylinder and path
        /// </summary>
        /// <param name="application">Instance of the current application</param>
        /// <returns>Returns all components length, cylinder and path</returns>
        public static IEnumerable<ISimComponent> SimComponentsWithoutRobots(this IApplication application)
        {
            // Each candidate is checked against a fresh SimRobots enumeration, which keeps robot
            // components that also have a cylinder sensor out of this set.
            return application.World.Components.Where(x =>
                x.Behaviors.Any(y =>
                    y.Type == BehaviorType.LengthSensor ||
                    y.Type == BehaviorType.CylinderSensor ||
                    y.Type == BehaviorType.PathSensor) &&
                application.SimRobots().All(y => y.VCID != x.VCID));
        }

        /// <summary>
        /// Gets all components and accepts only the robot component
        /// </summary>
        /// <param name="application">Instance of the current application</param>
        /// <returns>Returns all components</returns>
        public static IEnumerable<ISimComponent> SimRobots(this IApplication application)
        {
            return application.World.Components.Where( x => application.IsRobotComponent(x.VCID) &&
                                                            x.Behaviors.Any(y => y.Type == BehaviorType.CylinderSensor));
        }

        /// <summary>
        /// Returns the property's value as text, or null when the container has no property list,
        /// no property of that name, or a null or whitespace-only value.
        /// </summary>
        internal static string GetWoVSystemPath(this IPropertyContainer container, string propertyName = WoVSystemPathPropertyName)
        {
            var property = container.Properties?.FirstOrDefault(p => p.Name == propertyName);
            if (property != null && property.Value != null && !string.IsNullOrWhiteSpace(property.Value.ToString()))
            {
                return property.Value.ToString();
            }

            return null;
        }

        /// <summary>
        /// string.Equals here is ordinal and case-sensitive; a null path gives false.
        /// </summary>
        private static bool IsRobotComponent(string controllerIdentification, string path)
        {
            return !string.IsNullOrEmpty(controllerIdentification) && controllerIdentification.Equals(path);
        }
    }
}
