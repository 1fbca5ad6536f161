/*
 * A Contains overload with a chosen string comparison, built on IndexOf.
 */
using System;

namespace LanviTix.Utils.Utilities
{
    public static class StringExtensions
    {
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value), "Value cannot be null.");
            }

            // Rejects integers cast to StringComparison that match no defined member.
            if (!Enum.IsDefined(typeof(StringComparison), comparison))
            {
                throw new ArgumentException("Provided comparison is not a member of StringComparison", nameof(comparison));
            }

            // An empty value is found at index 0, so the result is true.
            return source.IndexOf(value, comparison) >= 0;
        }
    }
}
