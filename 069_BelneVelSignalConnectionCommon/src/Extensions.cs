/*
 * Maps a device controller's ControllerType string to a ProductClass, testing an exact match first
 * and prefixes after it.
 */
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common.Configuration;

namespace BelneVel.SignalConnection.Common
{
    public static class Extensions
    {
        public static ProductClass GetProductClass(this IDeviceController deviceController)
        {
            // "KRC4 SR" also starts with "KRC", so it must be checked before the prefix test or it
            // would map to KRC.
            if (deviceController.ControllerType.Equals("KRC4 SR"))
            {
                return ProductClass.KRC_SR;
            }

            if (deviceController.ControllerType.StartsWith("KRC"))
            {
                return ProductClass.KRC;
            }

            if (deviceController.ControllerType.StartsWith("VKRC"))
            {
                return ProductClass.VKRC;
            }

            // Any other type, for example "XRC", throws FormatException; a null ControllerType
            // throws NullReferenceException first.
            throw new System.FormatException("Unknown controller type of device controller: " + deviceController.ControllerType);
        }
    }
}
