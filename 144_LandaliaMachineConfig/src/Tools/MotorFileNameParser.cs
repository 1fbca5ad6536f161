/*
 * Splits a motor or servo file name at '_' and works inward: first the trailing version, then the
 * first part that looks like a converter, then the voltage just after it. The id is everything
 * between prefix and converter, and parts between voltage and version become the special variant.
 * Each failed step returns at once, so the result keeps only what was read so far and leaves the
 * rest at -1, Undefined or null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Tools
{
    /// <summary>
    /// Reads motor and servo data file names: prefix (M or S), motor id (one or more parts), converter, voltage,
    /// optional special variant parts and version, separated by '_', e.g. M_MG_160_KSP40_400V_HT_V2.xml. The
    /// converter is KSP&lt;current&gt;, KSPsr&lt;current&gt;, KSP300|KSP320|KSP600-&lt;current&gt;[-&lt;variant&gt;] or PDS_&lt;current&gt;.
    /// A name that does not fit has no id, servo type Undefined and -1 for the numbers it lacks.
    /// </summary>
    internal static class MotorFileNameParser
    {
        /// <summary>
        /// Gives -1 when the name does not fit the pattern.
        /// </summary>
        public static int GetVoltage(string fileName) => Parse(fileName).Voltage;

        public static FileNameParts Parse(string fileName)
        {
            var result = new FileNameParts { Current = -1, Voltage = -1, Version = -1, ServoType = ServoType.Undefined };
            // Null counts as empty and the extension is dropped, so M_X_KSP40_400V_V1.xml splits
            // into { "M", "X", "KSP40", "400V", "V1" }.
            var split = Path.GetFileNameWithoutExtension(fileName ?? string.Empty).Split('_');
            var last = split[split.Length - 1];
            // The last part must be V or v followed by digits, e.g. "V2" gives 2; a failed
            // TryParse leaves 0, hence the reset to -1.
            if (last.Length < 2 || char.ToUpperInvariant(last[0]) != 'V' || !TryParse(last.Substring(1), out result.Version))
            {
                result.Version = -1;
                return result;
            }

            // Prefix, at least one id part, converter, voltage and version.
            int converterIndex = split.Length < 5 ? -1 : Array.FindIndex(split, 2, split.Length - 4, IsConverter);
            // The search covers indexes 2 to Length-3, since index 0 is the prefix, 1 the first id
            // part and the last two voltage and version; with five parts only index 2 is tested.
            if (converterIndex < 0)
            {
                return result;
            }

            var converter = split[converterIndex].Split('-');
            var head = converter[0].ToUpperInvariant();
            int voltageIndex = converterIndex + 1;
            string variant = null;
            int current;
            ServoType servoType;
            bool parsed;
            if (head == "PDS")
            {
                servoType = ServoType.Pds;
                // PDS carries its current in the next part, which moves the voltage one further:
                // M_X_PDS_40_400V_V1 gives current 40 and voltage 400.
                parsed = TryParse(split[voltageIndex++], out current);
            }
            else if (head.StartsWith("KSPSR", StringComparison.Ordinal))
            {
                servoType = ServoType.KspSr;
                // "KSPSR40" gives 40 from the text after the five-letter head.
                parsed = TryParse(head.Substring(5), out current);
            }
            else if (head == "KSP300" || head == "KSP320" || head == "KSP600")
            {
                servoType = head == "KSP300" ? ServoType.Ksp300 : head == "KSP320" ? ServoType.Ksp320 : ServoType.Ksp600;
                // "KSP600-40-HT" gives current 40 and variant HT, the last dash part; without a
                // dash part ElementAtOrDefault gives null and parsing fails.
                parsed = TryParse(converter.ElementAtOrDefault(1), out current);
                variant = converter.Length > 2 ? converter[converter.Length - 1] : null;
            }
            else
            {
                servoType = ServoType.Ksp;
                // "KSP40" gives 40; any other text after KSP that is not all digits fails.
                parsed = TryParse(head.Substring(3), out current);
            }

            // The voltage must sit before the version; when the PDS shift puts voltageIndex on the
            // version, the voltage counts as missing.
            var voltage = voltageIndex < split.Length - 1 ? split[voltageIndex] : string.Empty;
            // "400V" gives 400, while "400" or "V" fail and reset the 0 that TryParse left.
            if (!parsed || !voltage.EndsWith("V", StringComparison.OrdinalIgnoreCase) || !TryParse(voltage.Substring(0, voltage.Length - 1), out result.Voltage))
            {
                result.Voltage = -1;
                return result;
            }

            // Joins parts 1 to converterIndex-1, so M_MG_160_KSP40_400V_HT_V2 gives id "MG_160".
            result.Id = string.Join("_", split, 1, converterIndex - 1);
            result.ServoType = servoType;
            result.Current = current;
            // Parts strictly between voltage and version; in M_MG_160_KSP40_400V_HT_V2 that is
            // "HT".
            var variantParts = split.Skip(voltageIndex + 1).Take(split.Length - voltageIndex - 2);
            // The dash variant comes first and empty entries are dropped, so with no variant the
            // result is an empty string, not null.
            result.SpecialVariant = string.Join(" ", new[] { variant }.Concat(variantParts).Where(p => !string.IsNullOrEmpty(p)));
            return result;
        }

        private static bool IsConverter(string part) =>
            part.StartsWith("KSP", StringComparison.OrdinalIgnoreCase) || part.Equals("PDS", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// NumberStyles.None accepts digits only, so "-1", "+1" and " 40" fail, as does null.
        /// </summary>
        private static bool TryParse(string text, out int value) =>
            int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);

        internal struct FileNameParts
        {
            public string Id;
            public ServoType ServoType;
            public int Current;
            public int Voltage;
            public string SpecialVariant;
            public int Version;
        }
    }
}
