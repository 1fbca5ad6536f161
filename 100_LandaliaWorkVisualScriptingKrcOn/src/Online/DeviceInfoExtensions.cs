/*
 * Turns a device controller, or a scripting controller that wraps one, into a DeviceInfo holding
 * only its base address and identifier; the scripting overload checks the address and then hands
 * the wrapped device controller to the other overload.
 */
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;

namespace Landalia.WorkVisual.Scripting.KrcOnline.Online
{
    internal static class DeviceInfoExtensions
    {
        public static DeviceInfo ToDeviceInfo([NotNull] this IDeviceController controller)
        {
            if (controller == null)
                throw new System.ArgumentNullException(nameof(controller));

            return new DeviceInfo
            {
                BaseAddress = controller.BaseAddress,
                Id = controller.Identifier
            };
        }

        public static DeviceInfo ToDeviceInfo([NotNull] this IScriptingController controller)
        {
            if (controller == null)
                throw new System.ArgumentNullException(nameof(controller));

            // A scripting controller with a null or empty address is refused with a
            // ScriptException before its wrapped device controller is read.
            if (string.IsNullOrEmpty(controller.Address))
                throw new ScriptException("The address of the controller might not be empty.");

            return controller.GetOriginalObject<IDeviceController>().ToDeviceInfo();
        }
    }
}
