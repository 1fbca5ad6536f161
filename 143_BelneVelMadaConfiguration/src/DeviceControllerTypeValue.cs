using System;

namespace BelneVel.MadaConfiguration
{
    /// <summary>
    /// Contains extension methods for the <see cref="DeviceControllerType"/>.
    /// </summary>
    public static class DeviceControllerTypeValue
    {
        /// <summary>
        /// Returns the cab controller type value specified for a given device controller
        /// type.
        /// </summary>
        /// <param name="type">The device controller type.</param>
        /// <returns>The cab controller type value.</returns>
        /// <exception cref="ArgumentException">If the device controller type is invalid.
        /// </exception>
        public static string GetCabCtrlValue(this DeviceControllerType type)
        {
            // Real and virtual (V-prefixed) controllers map to the same cabinet code. Only
            // small-size, small-size 2, compact, micro and KRC5 models have one; KRC4, heavy duty
            // and extended types of either kind fall through to the exception.
            switch (type)
            {
                case DeviceControllerType.KRC4_SMALLSIZE:
                case DeviceControllerType.VKRC4_SMALLSIZE:
                    return "KRC4_SMALLSIZE";
                case DeviceControllerType.KRC4_SMALLSIZE2:
                case DeviceControllerType.VKRC4_SMALLSIZE2:
                    return "KRC4_SMALLSIZE_2";
                case DeviceControllerType.KRC4_COMPACT:
                case DeviceControllerType.VKRC4_COMPACT:
                    // The cabinet code for compact is "KRC4_COMPACT_SR", while GetValue gives
                    // "KRC4 SR" for the same type.
                    return "KRC4_COMPACT_SR";
                case DeviceControllerType.KRC5_MICRO:
                case DeviceControllerType.VKRC5_MICRO:
                    return "KRC5_MICRO";
                case DeviceControllerType.KRC5:
                case DeviceControllerType.VKRC5:
                    return "KRC5";
                // A new enum member must be added to this switch as well, or it throws here.
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Returns the value specified for a given device controller type.
        /// </summary>
        /// <param name="type">The device controller type.</param>
        /// <returns>The device controller type value.</returns>
        /// <exception cref="ArgumentException">If the device controller type is invalid.
        /// </exception>
        public static string GetValue(this DeviceControllerType type)
        {
            // Unlike GetCabCtrlValue, every type, real or virtual, gets its own display string.
            // Any member not listed here throws ArgumentException.
            switch (type)
            {
                case DeviceControllerType.KRC4_SMALLSIZE:
                    return "KRC4 SS";
                case DeviceControllerType.KRC4_SMALLSIZE2:
                    return "KRC4 SS2";
                case DeviceControllerType.KRC4_COMPACT:
                    return "KRC4 SR";
                case DeviceControllerType.KRC5_MICRO:
                    return "KRC5 micro"; 
                case DeviceControllerType.KRC5:
                    return "KRC5";
                case DeviceControllerType.VKRC5_MICRO:
                    return "VKRC5 micro";
                case DeviceControllerType.VKRC5:
                    return "VKRC5";
                case DeviceControllerType.VKRC4_COMPACT:
                    return "VKRC4 SR";
                case DeviceControllerType.VKRC4_SMALLSIZE:
                    return "VKRC4 SS";
                case DeviceControllerType.VKRC4_SMALLSIZE2:
                    return "VKRC4 SS2";
                case DeviceControllerType.KRC4:
                    return "KRC4";
                case DeviceControllerType.KRC4_HeavyDuty:
                    return "KRC4 heavy duty";
                case DeviceControllerType.KRC4_Extended:
                    return "KRC4 extended";
                case DeviceControllerType.VKRC4:
                    return "VKRC4";
                case DeviceControllerType.VKRC4_HeavyDuty:
                    return "VKRC4 heavy duty";
                case DeviceControllerType.VKRC4_Extended:
                    return "VKRC4 extended";
                default:
                    throw new ArgumentException("type");
            }
        }
    }
}
