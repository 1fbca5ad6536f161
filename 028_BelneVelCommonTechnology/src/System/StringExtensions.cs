namespace System
{
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    ///     Extends the capabilities of strings.
    /// </summary>
    public static class StringExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Converts a string to its best matching object type.
        /// </summary>
        /// <typeparam name="T">
        ///     The type to convert the string to.
        /// </typeparam>
        /// <param name="value">
        ///     The value that should be converted.
        /// </param>
        /// <returns>
        ///     The converted string.
        /// </returns>
        public static T ConvertTo<T>(this string value)
        {
            // Only int, double, bool and string are supported; any other T reaches the throw at
            // the end of ConvertTo.
            return (T)ConvertTo(value, typeof(T));
        }

        /// <summary>
        ///     Converts a string to its best matching object type.
        /// </summary>
        /// <param name="value">
        ///     The value.
        /// </param>
        /// <param name="type">
        ///     The type to convert the string to.
        /// </param>
        /// <returns>
        ///     The converted string.
        /// </returns>
        public static object ConvertTo(this string value, Type type)
        {
            if (type == typeof(int))
            {
                // Invariant culture keeps parsing independent of the pendant's locale. Non-numeric
                // text throws FormatException, and null throws ArgumentNullException.
                return int.Parse(value, CultureInfo.InvariantCulture);
            }

            if (type == typeof(double))
            {
                return double.Parse(value, CultureInfo.InvariantCulture);
            }

            if (type == typeof(bool))
            {
                // Convert.ToBoolean accepts "True" or "false" in any letter case and returns false
                // for null. Any other text throws FormatException.
                return Convert.ToBoolean(value);
            }

            if (type == typeof(string))
            {
                // Strings are trimmed, so a restored value loses its surrounding whitespace. A
                // null string throws here.
                return value.Trim();
            }

            // Callers such as GetInitialValue are limited to the four types handled above.
            throw new InvalidOperationException("Type not applicable.");
        }

        /// <summary>
        ///     Undoes EncodeParameter: the separator tokens first, then the HTML entities.
        /// </summary>
        public static string DecodeParameter(this string value)
        {
            value = value.Replace("&eq/", "=").Replace("&sc/", ";");
            return System.Net.WebUtility.HtmlDecode(value);
        }

        /// <summary>
        ///     Encodes a value for a params fold, where '=' and ';' separate the entries:
        ///     "a=b;" becomes "a&amp;eq/b&amp;sc/".
        /// </summary>
        public static string EncodeParameter(this string value)
        {
            value = System.Net.WebUtility.HtmlEncode(value);
            return value.Replace("=", "&eq/").Replace(";", "&sc/");
        }

        /// <summary>
        ///     Splits a string containing new line characters.
        /// </summary>
        /// <param name="lines">
        ///     The lines.
        /// </param>
        /// <returns>
        ///     Array of single lines, without line endings.
        /// </returns>
        public static IEnumerable<string> SplitLines(this string lines)
        {
            // Splitting on '\n' and then stripping '\r' handles both "\n" and "\r\n". For example
            // "a\r\nb" gives ["a", "b"]. A trailing newline produces a final empty entry.
            return Array.ConvertAll(lines.Split(new[] { '\n' }), l => l.Trim('\r'));
        }

        /// <summary>
        ///     Trims all digits that are used in most natural numbering systems from the value.
        /// </summary>
        /// <param name="value">
        ///     The string.
        /// </param>
        /// <returns>
        ///     The corrected string.
        /// </returns>
        public static string TrimNumbers(this string value)
        {
            // Only the ASCII digits 0 to 9 are removed, from both ends. For example "12ab34"
            // becomes "ab", while digits inside the string stay.
            return value.Trim('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        }

        /// <summary>
        ///     Trims all digits that are used in most natural numbering systems from the end of the value.
        /// </summary>
        /// <param name="value">
        ///     The string.
        /// </param>
        /// <returns>
        ///     The corrected string.
        /// </returns>
        public static string TrimNumbersFromEnd(this string value)
        {
            // For example "Axis12" becomes "Axis" and "12Axis" is unchanged.
            return value.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        }

        /// <summary>
        ///     Checks if first digit in given string is 0
        /// </summary>
        /// <param name="value">
        ///     The string.
        /// </param>
        /// <returns>
        ///     The bool
        /// </returns>
        public static bool IsFirstDigitFromLeftZero(this string value)
        {
            // Non-digit characters are skipped, and the decision is made on the first digit found.
            // "A07" gives true, "A70" gives false.
            foreach (char c in value)
            {
                if (char.IsDigit(c))
                {
                    return c == '0';
                }
            }

            // A string with no digit at all, including an empty one, gives false.
            return false;
        }

        #endregion
    }
}
