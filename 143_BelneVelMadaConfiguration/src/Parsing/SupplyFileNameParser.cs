/*
 * Extracts supply settings from a supply file name. It splits the name, without its extension, at
 * underscores and drops a leading "Servo" or "S" token. The first remaining token is the type, the
 * third encodes the ballast resistor pack power, and the fourth, when present, is the clocking
 * voltage. Voltage is found by a pattern search over the whole name first, with a token-based
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    internal static class SupplyFileNameParser
    {
        /// <summary>
        /// Matches an underscore or hyphen followed by exactly three digits and a capital V, such
        /// as "_400V" or "-600V".
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex FindVoltageRegex = new System.Text.RegularExpressions.Regex(@"(_|-)\d\d\dV");

        public static int GetBallastResistorPackPower(string fileName)
        {
            var splits = GetSplit(fileName);
            // Because GetSplit has already removed any "Servo" or "S" prefix, the names "S_KPP..."
            // and "KPP..." yield the same type token.
            var type = splits[0];
            
            if (type.StartsWith("KPP"))
            {
                if (splits.Count < 3)
                {
                    // Fewer than three tokens means there is no power token, so -1 signals an
                    // unknown value, just as it does for a non-KPP type.
                    return -1;
                }

                // Leading zeros are trimmed, so "09" and "9" both reach the "9" case and "06"
                // reaches "6", giving 60. A token made only of zeros becomes empty and falls to
                // the default of -1.
                switch (splits[2].TrimStart(new[] { '0' }))
                {
                    case "6":
                        return 60;
                    case "9":
                        // NOTE priority order matters for determining ballast resistor pack!
                        // "KPP_09_400V_01" and "KPP_09_400V_04" are not the same case! 
                        if (!type.StartsWith("KPP300", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // old ballast resistor type has 50 W pack, but can be exchanged with the 90 W type
                            // Some standard servo files are present for both types - default is OLD type
                            return 50;
                        }
                        else
                        {
                            // KPP300_09_400V_04 (KPP300 speccific)
                            return 90;
                        }
                    case "15":
                        return 150;
                    case "16":
                        return 1600;
                    case "20":
                        return 1600;
                    case "32":
                        return 3200;
                    default:
                        return -1;
                }
            }
            else
            {
                return -1;
            }
        }

        public static string GetSupplyType(string fileName)
        {
            var splits = GetSplit(fileName);
            var type = splits[0];

            // This is an exact, case-sensitive match on the first token, so "kpp" or "KPP300"
            // yields "Unknown".
            switch (type)
            {
                case "KPP":
                    return "KPP";
                case "Default":
                    return "Default";
                default:
                    return "Unknown";
            }
        }

        public static int GetSupplyVoltage(string fileName)
        {
            if (FindVoltageRegex.IsMatch(fileName))
            {
                // Skips the leading separator and keeps the three digits, e.g. "S_KPP_09_400V.xml"
                // gives "400" and so returns 400.
                var matchString = FindVoltageRegex.Match(fileName).Value.Substring(1, 3);
                return int.Parse(matchString);
            }

            var splits = GetSplit(fileName);
            // The fallback applies only when the name has no "_NNNV" or "-NNNV" part, has at least
            // three tokens, a first token equal to KPP ignoring case, and a second token of
            // exactly "600". That case returns 400, and every other name returns -1.
            if (splits.Count >= 3 && "KPP".Equals(splits[0], StringComparison.InvariantCultureIgnoreCase) &&
                @"600".Equals(splits[1]))
            {
                if (splits.Count >= 3)
                {
                    switch (splits[1].ToUpperInvariant())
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

        public static string GetClockingVoltage(string fileName)
        {
            var splits = GetSplit(fileName);
            // The clocking voltage is the fourth token, returned as text. Non-KPP names and names
            // with fewer than four tokens give an empty string, which HasClockingVoltage treats as
            // absent.
            if (!"KPP".Equals(splits[0], StringComparison.InvariantCultureIgnoreCase) || splits.Count < 4)
            {
                return string.Empty;
            }

            return splits[3];
        }

        public static bool HasClockingVoltage(string fileName)
        {
            return !string.IsNullOrEmpty(GetClockingVoltage(fileName));
        }

        private static List<string> GetSplit(string fileName)
        {
            // Path.GetFileNameWithoutExtension also strips any directory part, so full paths give
            // the same tokens as bare names.
            var withoutExtension = Path.GetFileNameWithoutExtension(fileName);
            if (string.IsNullOrEmpty(withoutExtension))
            {
                // ReSharper disable once RedundantJumpStatement
                return null;
            }

            // Splitting is on underscores only, so a hyphenated part such as "-400V" stays inside
            // its token.
            var splits = withoutExtension.Split('_').ToList();
            if ("Servo".Equals(splits[0], StringComparison.InvariantCultureIgnoreCase))
            {
                splits.RemoveAt(0);
            }
            else if ("S".Equals(splits[0], StringComparison.InvariantCultureIgnoreCase))
            {
                splits.RemoveAt(0);
            }

            return splits;
        }
    }
}
