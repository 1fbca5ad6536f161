/*
 * Holds shared constant values: an IPv4 pattern that accepts four dot-separated numbers from 0 to
 * 255 with no leading zeros, and two fixed identifier strings.
 */
using System.Text.RegularExpressions;

namespace BelneVel.KrcOnline
{
    
    public class Constants
    {
        /// <summary>
        /// RegEx used to validate IP-addresses.
        /// Validates standard IPv4 addresses.
        /// </summary>
        public static readonly Regex IpRegex = new Regex(
            @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$",
            RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        public const string OnlineTreeContextName = "BelneVel.OnlineCellTree";
        public const string ProConOsIdentifier = "ProConOS";
    }
}
