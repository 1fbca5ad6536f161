using System.Text.RegularExpressions;

namespace BelneVel.Dtms.Common.Helpers
{
    /// <summary>
    /// Input patterns the DTM settings pages check their edit fields against.
    /// </summary>
    public static class RegularExpressions
    {
        private const string Octet = @"(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)";

        private const string MaskOctet = @"(255|254|252|248|240|224|192|128|0)";

        public static readonly Regex IpAddress = new Regex(@"^(" + Octet + @"\.){3}" + Octet + "$");

        public static readonly Regex PortNumber = new Regex(@"^(6553[0-5]|655[0-2]\d|65[0-4]\d{2}|6[0-4]\d{3}|[1-5]\d{4}|[1-9]\d{0,3}|0)$");

        /// <summary>A subnet mask: leading one bits only.</summary>
        public static readonly Regex ProfinetSubnetMask = new Regex(
            @"^((255\.){3}" + MaskOctet + @"|(255\.){2}" + MaskOctet + @"\.0|255\." + MaskOctet + @"\.0\.0|" + MaskOctet + @"\.0\.0\.0)$");

        /// <summary>The user (AR) id of a PROFINET device: a number from 0 to 65535.</summary>
        public static readonly Regex ProfinetUserId = PortNumber;

        public static readonly Regex HexadecimalNumberLength4 = new Regex(@"^[0-9A-Fa-f]{1,4}$");

        /// <summary>A DeviceNet or PROFIBUS device name: ASCII letters, digits and underscores only (see DeviceNetProfibusDeviceNameRemoveInvalidChars).</summary>
        public static readonly Regex ProfibusDeviceNetDeviceName = new Regex(@"^[A-Za-z0-9_]+$");

        public static readonly Regex SvcFilename = new Regex(@"^.+\.[Ss][Vv][Cc]$");
    }
}
