/*
 * Compares two strings while ignoring every forward slash and backslash and disregarding case.
 */
namespace LanviTix.FieldBus.Wov.Implementation.Extension
{
    using System;

    public static class StringExtensions
    {
        /// <summary>
        /// "a/B" equals "A\b" because both reduce to "ab". A null argument throws, since Replace is
        /// called on it.
        /// </summary>
        public static bool EqualsIgnoreSlash(this string str1, string str2)
        {
            var firstString = str1.Replace("/", string.Empty).Replace("\\", string.Empty);
            var secondString = str2.Replace("/", string.Empty).Replace("\\", string.Empty);

            return string.Equals(firstString, secondString, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
