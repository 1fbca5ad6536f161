/*
 * Extension helpers that classify simulation components by their metadata Type, either "Robots" or
 * "Controllers", and walk a robot's executor chain to reach its motion controller. A robot is
 * matched to its controller component by comparing the string values of their
 * WoVDeviceControllerSystemPath properties. A trace color is also converted to a 0 to 1 vector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;

namespace LanviTix.Trace.Integration
{
    static class Helpers
    {
        /// <summary>
        /// Any component whose Type is not "Robots" yields null without GetRobot being called.
        /// </summary>
        public static IRobot AsRobot(this ISimComponent component)
        {
            if (component.ComponentMetadata.Type == "Robots")
                return component.GetRobot();

            return null;
        }

        public static bool IsController(this ISimComponent component)
            => component.ComponentMetadata.Type == "Controllers";

        /// <summary>
        /// A null at any link of the chain, or a motion controller not of the Rrs type, gives null.
        /// </summary>
        public static IRrsLandaliaMotionController GetMotionController(this IRobot robot)
            => robot.Executor?.RrsRobotController?.GetRrsRobotInstance()?.GetMotionController() as IRrsLandaliaMotionController;

        /// <summary>
        /// When no controller component matches, the name comes from the robot's own
        /// RobotController instead.
        /// </summary>
        public static string GetControllerName(this IRobot robot, IEnumerable<ISimComponent> components)
            => GetController(robot, components)?.Name ?? robot.RobotController.Name;

        public static ISimComponent GetController(this IRobot robot, IEnumerable<ISimComponent> components)
        {
            // A robot component without the path property gives a null path, so no search runs and
            // null is returned.
            var devicePath = robot.Component.DeviceControllerSystemPath();
            return devicePath == null ? null : GetController(devicePath, components);
        }

        /// <summary>
        /// Returns the first "Controllers" component whose path string equals the robot's; a
        /// component lacking the property has a null path and never matches the non-null
        /// devicePath.
        /// </summary>
        private static ISimComponent GetController(this string devicePath, IEnumerable<ISimComponent> components)
            => components
               .Where(component => component.ComponentMetadata.Type == "Controllers")
               .FirstOrDefault(component => component.DeviceControllerSystemPath() == devicePath);
        private static string DeviceControllerSystemPath(this ISimComponent component)
            => component.GetProperty("WoVDeviceControllerSystemPath")?.Value?.ToString();

        /// <summary>
        /// Each channel is divided by 255.0, so for example Red 255, Green 128, Blue 0 becomes
        /// (1.0, about 0.502, 0.0).
        /// </summary>
        public static Vector3 AsVector(this Landalia.Trace.Core.Model.ChannelVisualization.Color color)
            => new Vector3(color.Red / 255.0, color.Green / 255.0, color.Blue / 255.0);
    }
}
