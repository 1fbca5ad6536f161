/*
 * Short string helpers: formatting with an explicit culture, invariant conversion to text, a
 * Contains with a comparison mode, and joining path parts. Each one forwards to the framework
 * method of the same purpose.
 */
namespace BelneVel.CoreUtil.ExtensionMethods
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    public static class StringExtensions
    {
        public static string FormatInvariant(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        public static string FormatCurrent(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        public static string ToInvariantString(this object value)
        {
            // A null value gives an empty string.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As an extension method it can be called on a null reference and returns true.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool Contains(this string value, string part, StringComparison comparison)
        {
            // An empty part is found at index 0, so the result is true.
            return value.IndexOf(part, comparison) >= 0;
        }

        public static string PathCombine(this string path, params string[] parts)
        {
            // The receiver comes first; Path.Combine starts over at any later rooted part.
            return PathCombine(new[] { path }.Concat(parts).ToArray());
        }

        public static string PathCombine(this string[] parts)
        {
            return Path.Combine(parts);
        }
    }
}
