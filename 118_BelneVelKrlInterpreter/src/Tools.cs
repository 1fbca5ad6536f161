/*
 * Implements printf-style formatting with invariant culture. A regular expression finds each
 * specifier; for each match, sprintf takes the next value, FormatValue turns it into text by its
 * conversion letter, and the result is padded to the requested width. ToNumber lets booleans,
 * characters and missing values take part in the numeric conversions.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// C style formatting as used by SWRITE and CWRITE.
    /// </summary>
    internal static class Tools
    {
        /// <summary>
        /// Group 1 holds the flags, group 2 the width, group 3 the precision and group 4 the
        /// conversion letter; text that matches no specifier, such as an unknown letter after %, is
        /// copied unchanged.
        /// </summary>
        private static readonly Regex FormatSpec = new Regex(@"%([-+ 0#]*)(\d*)(?:\.(\d+))?([diuxXofeEgGscb%])");

        /// <summary>
        /// Formats the values with a format such as "%d %5.2f %s"; each specifier takes the next value.
        /// </summary>
        public static string sprintf(string format, object[] values)
        {
            int next = 0;
            return FormatSpec.Replace(format ?? string.Empty, m =>
            {
                char type = m.Groups[4].Value[0];
                // A %% yields a literal percent sign and consumes no value.
                if (type == '%')
                    return "%";

                // When the values run out or the array is null, the specifier gets null, which
                // prints 0 for numeric letters and empty text for s and c.
                object value = values != null && next < values.Length ? values[next++] : null;
                string flags = m.Groups[1].Value;
                int? precision = m.Groups[3].Success ? int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) : null;
                string text = FormatValue(type, value, flags, precision);

                int width = m.Groups[2].Value.Length > 0 ? int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
                if (text.Length >= width)
                    return text;
                if (flags.Contains("-"))
                    return text.PadRight(width);
                // Zero padding applies only to numeric letters, and the - flag wins over it; for
                // example, %05d with -42 gives -0042, because the sign stays in front and only the
                // digits are padded.
                if (flags.Contains("0") && "diuxXofeEgG".IndexOf(type) >= 0)
                {
                    bool sign = text.StartsWith("-") || text.StartsWith("+");
                    return sign ? text[0] + text.Substring(1).PadLeft(width - 1, '0') : text.PadLeft(width, '0');
                }
                return text.PadLeft(width);
            });
        }

        private static string FormatValue(char type, object value, string flags, int? precision)
        {
            var culture = CultureInfo.InvariantCulture;
            switch (type)
            {
                case 'd':
                case 'i':
                case 'u':
                    // Convert.ToInt64 rounds a floating value to the nearest integer rather than
                    // truncating it.
                    long l = Convert.ToInt64(ToNumber(value), culture);
                    return (flags.Contains("+") && l >= 0 ? "+" : string.Empty) + l.ToString(culture);
                case 'x':
                case 'X':
                    return Convert.ToInt64(ToNumber(value), culture).ToString(type == 'x' ? "x" : "X", culture);
                case 'o':
                    return Convert.ToString(Convert.ToInt64(ToNumber(value), culture), 8);
                case 'b':
                    return Convert.ToString(Convert.ToInt64(ToNumber(value), culture), 2);
                case 'f':
                case 'e':
                case 'E':
                case 'g':
                case 'G':
                    double d = Convert.ToDouble(ToNumber(value), culture);
                    // Precision defaults to 6; e and E build a custom pattern, so %.2e with 1500
                    // gives 1.50e+03.
                    string text = type == 'f'
                        ? d.ToString("F" + (precision ?? 6), culture)
                        : type == 'e' || type == 'E'
                            ? d.ToString((type == 'e' ? "0." + new string('0', precision ?? 6) + "e+00" : "0." + new string('0', precision ?? 6) + "E+00"), culture)
                            : d.ToString((type == 'g' ? "g" : "G") + (precision ?? 6), culture);
                    return (flags.Contains("+") && d >= 0 ? "+" : string.Empty) + text;
                case 'c':
                    return value is char c ? c.ToString() : value is int ci ? ((char)ci).ToString() : Convert.ToString(value, culture) ?? string.Empty;
                default:
                    string s = value is IArray array ? array.GetStringValue() : Convert.ToString(value, culture) ?? string.Empty;
                    return precision.HasValue && s.Length > precision.Value ? s.Substring(0, precision.Value) : s;
            }
        }

        private static object ToNumber(object value)
        {
            // Booleans count as 1 or 0, characters as their code, and null as 0.
            if (value is bool b)
                return b ? 1 : 0;
            if (value is char c)
                return (int)c;
            return value ?? 0;
        }
    }
}
