/*
 * Converts between XML text and value types using the invariant culture, so the decimal separator
 * is always '.' whatever the machine's locale. Parse trims the text first, matches enum names
 * ignoring case and accepts 1 and 0 for booleans besides true and false.
 */
using System;
using System.Globalization;

namespace Landalia.MachineConfig.Files
{
    /// <summary>
    /// Converts the text of XML attributes and elements to and from typed values (invariant culture, enums by name).
    /// </summary>
    internal static class XmlValueConverter
    {
        /// <summary>
        /// A null text throws on Trim before any conversion is tried.
        /// </summary>
        public static T Parse<T>(string text) where T : struct
        {
            var type = typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, text.Trim(), true);
            }

            if (type == typeof(bool))
            {
                var trimmed = text.Trim();
                if (trimmed == "1") return (T)(object)true;
                if (trimmed == "0") return (T)(object)false;
                return (T)(object)bool.Parse(trimmed);
            }

            return (T)System.Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
        }

        public static string Format<T>(T value) where T : struct
        {
            switch (value)
            {
                // Booleans are always written as lower-case words, although Parse also reads 1 and
                // 0.
                case bool b: return b ? "true" : "false";
                // The round-trip format "R" writes enough digits that parsing the text gives back
                // the same double, e.g. 0.1 stays "0.1".
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case Enum e: return e.ToString();
                default: return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
