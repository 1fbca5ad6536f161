using JetBrains.Annotations;
using BelneVel.Trace.Config.util;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.SmartHMI.Trace.util
{
    public static class StringExtension
    {
        /// <summary>
        /// Removes all the digits up to the first occurrence of a none-digit character beginning at the specified index.
        /// </summary>
        /// <param name="s">String to remove the digits</param>
        /// <param name="index">The starting index</param>
        /// <returns></returns>
        public static string RemoveNumericAt(this string s, int index)
        {
            // An index equal to the length is allowed and returns s unchanged; s must not be null.
            // Example: "Axis12_A" at index 4 gives "Axis_A".
            if (index < 0 || index > s.Length)
            {
                return s;
            }

            string ret = s.Substring(0, index);

            int i = index;
            for (; i < s.Length; i++)
            {
                if (!CharExtension.IsNumeric(s[i]))
                {
                    break;
                }
            }

            if (i < s.Length)
            {
                ret += s.Substring(i, s.Length - i);
            }

            return ret;
        }

        /// <summary>
        /// Extracts a numeral beginning at a specific index in the string.
        /// </summary>
        /// <param name="s">String to extract numeral from</param>
        /// <param name="index">The index to be parsed</param>
        /// <param name="number">The number that was parsed, 0 is the default</param>
        /// <returns>true if the number was successfully parsed, false otherwise</returns>
        public static bool TryGetNumericAt(this string s, int index, out int number)
        {
            number = 0;
            if (index < 0 || index >= s.Length)
            {
                return false;
            }

            if (!CharExtension.IsNumeric(s[index]))
            {
                return false;
            }

            var sb = new StringBuilder();
            while (index < s.Length && CharExtension.IsNumeric(s[index]))
            {
                sb.Append(s[index++]);
            }

            // A digit run too long for int makes TryParse fail, leaving number 0 and returning
            // false.
            return int.TryParse(sb.ToString(), out number);
        }

        /// <summary>
        /// Checks whether the string matches the version pattern
        /// </summary>
        /// <param name="versionString">The string</param>
        /// <returns>true if it matches the pattern, false otherwise</returns>
        public static bool HasValidVersionFormat(this string versionString)
        {
            // A null string makes Regex.IsMatch throw ArgumentNullException.
            return Regex.IsMatch(versionString, Constants.ExactMatchVersionPattern);
        }

        /// <summary>
        /// Removes #[xy] from string e.g. KRCDiag#[1] -> KRCDiag or $SEN_PARA_DAT_M
        /// </summary>
        /// <param name="originalString"></param>
        /// <returns></returns>
        public static string RemoveInstanceSelector([NotNull] this string originalString)
        {
            // Null or empty input yields an empty string despite the NotNull mark; text without
            // '#' comes back whole.
            if (string.IsNullOrEmpty(originalString))
            {
                return string.Empty;
            }

            return originalString.Split("#".ToCharArray())[0];
        }

        /// <summary>
        /// Cuts the given string at the first <paramref name="regexPattern"/> match.
        /// </summary>
        /// <param name="originalString">The string, should not be null or empty</param>
        /// <param name="regexPattern">The regual expression pattern, if null, <paramref name="originalString"/> will be returned</param>
        /// <returns>The first section of the string delimited by a match to the <paramref name="regexPattern"/>,
        ///          removing the right most '_' character if present.
        ///          Return string.Empty if the <paramref name="originalString"/> is null or empty, or if the
        ///          <paramref name="regexPattern"/> matches the <paramref name="originalString"/> completely.</returns>
        public static string TrimAfterFirstRegexMatch([NotNull] this string originalString, string regexPattern)
        {
            if (string.IsNullOrEmpty(originalString))
            {
                return string.Empty;
            }

            if (regexPattern == null)
            {
                return originalString;
            }

            string[] splits = Regex.Split(originalString, regexPattern);
            // True when every split piece is empty, for example when the pattern matches the whole
            // string.
            if (!splits.Any(name => !string.IsNullOrEmpty(name)))
            {
                return string.Empty;
            }

            // Only text before the first match is kept, and TrimEnd strips every trailing '_'.
            // Example: "ABC_1_X" with pattern "\d" gives "ABC". A match at index 0 yields an empty
            // string.
            return splits.First().TrimEnd('_');
        }
    }
}
