/*
 * Reads supply properties from a file name alone. GetSplit drops the directory and extension,
 * splits the base name on underscores and removes one leading "Servo" or "S" token, so the first
 * remaining token is the supply type. The public methods index into that token list: ballast power
 * comes from the second or third token, clocking voltage from the fourth and supply type from the
 * first. Voltage comes mainly from a "_NNNV" or "-NNNV" pattern. Unrecognised names give -1, null
 * or "Unknown", but an empty base name makes GetSplit return null and every caller then throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Landalia.MachineConfig.Tools
{
    public static class SupplyFileNameParser
    {
        /// <summary>
        /// KPP-prefixed types need at least two tokens and KSP-prefixed types at least three; both
        /// prefix tests are case-sensitive. The power token is the third when there are more than
        /// two tokens, else the second. For example, "KSP300_A_09.xml" gives tokens KSP300, A, 09,
        /// so "09" is used and maps to 90.
        /// </summary>
        public static int GetBallastResistorPackPower(string fileName)
        {
            var split = GetSplit(fileName);
            string supplyType = split[0];
            if ((supplyType.StartsWith("KPP") && split.Count >= 2) || (supplyType.StartsWith("KSP") && split.Count >= 3))
            {
                string ballastPower = split.Count > 2 ? split[2] : split[1];
                return GetBallastResistor(ballastPower, supplyType);
            }
            
            return -1;
        }

        private static int GetBallastResistor(string ballastPower, string supplyType)
        {
            // Leading zeros are trimmed first, so "09" and "9" map alike. "9" depends on the
            // supply type: 90 for a KPP300 or KSP300 prefix (any case), 50 otherwise. "16" and
            // "20" share one result, as do "32" and "3200".
            switch (ballastPower.TrimStart('0'))
            {
                case "6":
                    return 60;
                case "9":
                    if (supplyType.StartsWith("KPP300", StringComparison.InvariantCultureIgnoreCase) ||
                        supplyType.StartsWith("KSP300", StringComparison.InvariantCultureIgnoreCase))
                        return 90;
                    else
                        return 50;
                case "15":
                    return 150;
                case "16":
                case "20":
                    return 1600;
                case "32":
                case "3200":
                    return 3200;
                default:
                    return -1;
            }
        }
        
        /// <summary>
        /// Only an exact "KPP" first token (any case) with at least four tokens gives a value, the
        /// fourth token as written; for example, "KPP_a_b_c" returns "c".
        /// </summary>
        public static string GetClockingVoltage(string fileName)
        {
            var split = GetSplit(fileName);
            if ("KPP".Equals(split[0], StringComparison.InvariantCultureIgnoreCase))
            {
                if (split.Count >= 4)
                    return split[3];
            }
            return null;
        }

        public static bool HasClockingVoltage(string fileName)
        {
            // A clocking voltage is present exactly when GetClockingVoltage returns non-null.
            return GetClockingVoltage(fileName) != null;
        }

        /// <summary>
        /// Exact names are matched ignoring case, and KSP300 is reported as "KPP300". The 600
        /// series passes a case-insensitive prefix test here, but GetKpp600SupplyType then compares
        /// the whole token exactly.
        /// </summary>
        public static string GetSupplyType(string fileName)
        {
            string supplyType = GetSplit(fileName)[0];
            if (string.Equals(supplyType, "KPP", StringComparison.InvariantCultureIgnoreCase))
                return "KPP";
            if (string.Equals(supplyType, "Default", StringComparison.InvariantCultureIgnoreCase))
                return "Default";
            if (string.Equals(supplyType, "KPP300", StringComparison.InvariantCultureIgnoreCase) || string.Equals(supplyType, "KSP300", StringComparison.InvariantCultureIgnoreCase))
                return "KPP300";
            if (supplyType.StartsWith("KPP600", StringComparison.InvariantCultureIgnoreCase) || supplyType.StartsWith("KSP600", StringComparison.InvariantCultureIgnoreCase))
                return GetKpp600SupplyType(supplyType);

            return "Unknown";
        }

        /// <summary>
        /// The voltage pattern is checked first: "Servo_KPP_400V.xml" matches "_400V", and
        /// Substring(1, 3) skips the separator to give 400. Without a match, only a "KPP" first
        /// token with "600" as the second token and three or more tokens gives 400.
        /// </summary>
        public static int GetSupplyVoltage(string fileName)
        {
            if (FindVoltageRegex.IsMatch(fileName))
            {
                return int.Parse(FindVoltageRegex.Match(fileName).Value.Substring(1, 3));
            }

            var split = GetSplit(fileName);
            if (split.Count >= 3 && "KPP".Equals(split[0], StringComparison.InvariantCultureIgnoreCase) && "600".Equals(split[1]))
            {
                if (split.Count >= 3)
                {
                    switch (split[1].ToUpperInvariant())
                    {
                        case "600":
                            return 400;
                        case "400V":
                            return 400;
                    }
                }
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Folds each KSP600 spelling onto its KPP600 counterpart. The switch is exact and
        /// case-sensitive, so any other token gives "Unknown".
        /// </summary>
        private static string GetKpp600SupplyType(string supplyType)
        {
            switch (supplyType)
            {
                case "KPP600":
                case "KSP600":
                    return "KPP600";
                case "KPP600-67S":
                case "KSP600-67S":
                    return "KPP600-67S";
                case "KPP600-67M":
                case "KSP600-67M":
                    return "KPP600-67M";
                case "KPP600-67L":
                case "KSP600-67L":
                    return "KPP600-67L";
                case "KPP600-3L":
                case "KSP600-3L":
                    return "KPP600-3L";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Matches an underscore or hyphen, then three digits and an upper-case V. It is applied to
        /// the whole fileName argument, directories included, and the first match is used.
        /// </summary>
        private static readonly Regex FindVoltageRegex = new Regex(@"(_|-)\d\d\dV");
        private static System.Collections.Generic.List<string> GetSplit(string fileName)
        {
            string basename = Path.GetFileNameWithoutExtension(fileName);
            if (string.IsNullOrEmpty(basename))
            {
                return null;
            }
            var ret = basename.Split('_').ToList();
            // Only the first token is tested for the prefix, so "Servo_S_KPP" keeps "S" as the
            // supply type token.
            if ("Servo".Equals(ret[0], StringComparison.InvariantCultureIgnoreCase))
                ret.RemoveAt(0);
            else if ("S".Equals(ret[0], StringComparison.InvariantCultureIgnoreCase))
                ret.RemoveAt(0);

            return ret;
        }
    }
}
