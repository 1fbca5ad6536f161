using System;
using System.Globalization;
using System.Linq;

namespace Syritia.Fdt.ContainerUtil
{
    /// <summary>
    /// Formats the device type ids of DTMs and TCI devices so both sides compare equal.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// <paramref name="value"/> (decimal, or hex with "0x") as "0x" and at least <paramref name="digits"/>
        /// upper-case hex digits; empty when it is no number.
        /// </summary>
        public static string ConvertIntStringToValidHexString(string value, int digits)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            string text = value.Trim();
            long number;
            bool valid = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number)
                : long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
            return valid ? "0x" + number.ToString("X" + digits, CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// The vendor, device, module and submodule ids that are given, joined by "-".
        /// </summary>
        public static string CreateCombinedDeviceTypeId(string vendorTypeId, string deviceTypeId, string moduleTypeId, string submoduleTypeId)
        {
            return string.Join("-", new[] { vendorTypeId, deviceTypeId, moduleTypeId, submoduleTypeId }.Where(id => !string.IsNullOrEmpty(id)));
        }
    }
}
