/*
 * Builds an environment description from the active device controller reached through a service
 * provider: the controller type, the trafo name and the robot family. GetEnvironment(site)
 * resolves the controller first and hands it to the overload that assembles a WovEnvironment. Each
 * of the three values is null when no controller or no robot device is found, so a null site still
 * yields an environment object, with all fields null.
 */
using System;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Dtms.Base.Infrastructure;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.EtherCat.DeviceModel
{
    public static class EnvironmentProvider
    {
        public static IDeviceController GetDeviceController(System.IServiceProvider site)
        {
            if (site == null)
                return null;

            // Returns null unless the site offers an ICommandProvider. The controller itself comes
            // from the DeviceControllerContext built on the site's IUIFramework2 service.
            var deviceController = site.GetService(typeof(ICommandProvider)) as ICommandProvider;
            if (deviceController == null)
                return null;

            return DeviceControllerContext.GetContext(site.GetService(typeof(Syritia.UIFramework.IUIFramework2)) as Syritia.UIFramework.IUIFramework2).ActiveDeviceController;
        }

        public static IEnvironment GetEnvironment(System.IServiceProvider site)
        {
            return EnvironmentProvider.GetEnvironment(GetDeviceController(site));
        }

        public static IEnvironment GetEnvironment(IDeviceController controller)
        {
            return new WovEnvironment(
                GetControllerType(controller),
                GetTrafoName(controller),
                GetRobotFamily(controller));
        }

        private static string GetControllerType(IDeviceController controller)
        {
            if (controller == null)
                return null;

            return controller.ControllerType;
        }

        private static string GetRobotFamily(IDeviceController controller)
        {
            // Uses the first active kinematic machine flagged IsRobot; with several robots, only
            // the first in ActiveDevices order counts.
            var robot = controller?.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(i => i.IsRobot);

            if (robot == null)
                return null;

            // A missing ProductFamily property, or a value that is not a string, gives null.
            return robot.PropertiesRoot.TryGetProperty("ProductFamily", out var productFamilyProperty)
                ? productFamilyProperty.Value as string
                : null;
        }

        private static string GetTrafoName(IDeviceController controller)
        {
            var robot = controller?.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(i => i.IsRobot);

            if (robot == null)
                return null;

            return robot.GetTrafoName(false);
        }

    }
}
