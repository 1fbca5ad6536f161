/*
 * Builds an IEnvironment for a device controller from three strings: the controller type, the
 * transformation name of its first active robot, and that robot's product family. Each helper
 * returns null for a null controller, so a missing controller passes three nulls on.
 */
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Dtms.Base.Infrastructure;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
    public static class EnvironmentProvider
    {
        public static IEnvironment GetEnvironment(IDeviceController controller)
        {
            // The arguments go in the order controller type, trafo name, robot family.
            return new WovEnvironment(GetControllerType(controller), GetTrafoName(controller), GetRobotFamily(controller));
        }

        private static string GetControllerType(IDeviceController controller)
        {
            if (controller == null)
            {
                return null;
            }
            return controller.ControllerType;
        }

        private static string GetRobotFamily(IDeviceController controller)
        {
            // Only the first active kinematic machine flagged IsRobot is used. A controller
            // without one yields null.
            var robot = controller?.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(x => x.IsRobot);
            if (robot != null && robot.PropertiesRoot.TryGetProperty(@"ProductFamily", out IPropertyDescription familyInformation))
            {
                // The as cast also yields null when the ProductFamily value is not a string.
                return familyInformation.Value as string;
            }

            return null;
        }

        private static string GetTrafoName(IDeviceController controller)
        {
            var robot = controller?.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(x => x.IsRobot);
            return robot?.GetTrafoName(false);
        }
    }
}
