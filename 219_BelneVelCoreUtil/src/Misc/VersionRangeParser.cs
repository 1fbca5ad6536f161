/*
 * Parses bracketed or plain version text into a VersionRange and tests versions against such
 * ranges. ParseRange picks the shape by the first character. A plain version becomes a half-open
 * range up to the next value of its last given component. A bracket form is split at the first ';'
 * or ','. The IsInRange overloads all end in the five-argument one, which compares with
 * Version.CompareTo.
 */
namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Parses version ranges: "[1.0;2.0)" ('[' and ']' include the bound, '(' and ')' exclude it,
    /// ',' may separate too), "[8.5;" (no upper bound), "[1.0]" (exactly). A plain version such as
    /// "8.6" matches every version that starts with it (8.6, 8.6.1, ...).
    /// </summary>
    public class VersionRangeParser
    {
        public VersionRange ParseRange(string range)
        {
            if (string.IsNullOrWhiteSpace(range))
            {
                throw new FormatException("The version range is empty.");
            }

            var text = range.Trim();
            var first = text[0];
            if (first != '[' && first != '(')
            {
                var version = ParseVersion(text);
                // "8.6" gives [8.6, 8.7), and "8.6.1" gives [8.6.1, 8.6.2).
                return new VersionRange(version, true, UpperOfPrefix(version), false);
            }

            var last = text[text.Length - 1];
            var hasEnd = last == ']' || last == ')';
            // Drops the opening bracket and, when present, the closing one, so "[8.5;" leaves
            // "8.5;".
            var inner = text.Substring(1, text.Length - (hasEnd ? 2 : 1));
            var separator = inner.IndexOfAny(new[] { ';', ',' });
            if (separator < 0)
            {
                // Without a separator, only the exact form "[x]" is accepted.
                if (first != '[' || last != ']')
                {
                    throw new FormatException("The version range '" + range + "' is not valid.");
                }

                var exact = ParseVersion(inner);
                return new VersionRange(exact, true, exact, true);
            }

            var lower = inner.Substring(0, separator).Trim();
            var upper = inner.Substring(separator + 1).Trim();
            // An empty side is an open bound, and IsInRange then ignores its include flag.
            return new VersionRange(
                lower.Length == 0 ? null : ParseVersion(lower),
                first == '[',
                upper.Length == 0 ? null : ParseVersion(upper),
                last == ']');
        }

        public bool IsInRange(string version, string range)
        {
            return this.IsInRange(ParseVersion(version), range);
        }

        public bool IsInRange(Version version, string range)
        {
            var parsed = this.ParseRange(range);
            return this.IsInRange(version, parsed.Minimum, parsed.Maximum, parsed.IncludeMinimum, parsed.IncludeMaximum);
        }

        public bool IsInRange(Version version, Version minimum, Version maximum, bool includeMinimum, bool includeMaximum)
        {
            // A null version is never in any range.
            if (version == null)
            {
                return false;
            }

            if (minimum != null)
            {
                var compare = version.CompareTo(minimum);
                if (compare < 0 || (compare == 0 && !includeMinimum))
                {
                    return false;
                }
            }

            if (maximum != null)
            {
                // Versions compare component by component, and a missing component ranks below
                // zero, so 8.6 sorts before 8.6.0.
                var compare = version.CompareTo(maximum);
                if (compare > 0 || (compare == 0 && !includeMaximum))
                {
                    return false;
                }
            }

            return true;
        }

        private static Version ParseVersion(string text)
        {
            var trimmed = text.Trim();
            // A lone integer, which Version.TryParse rejects, is read as major.0, so "8" becomes
            // 8.0.
            return Version.TryParse(trimmed, out var version)
                ? version
                : int.TryParse(trimmed, NumberStyles.None, CultureInfo.InvariantCulture, out var major)
                    ? new Version(major, 0)
                    : throw new FormatException("'" + text + "' is not a version.");
        }

        private static Version UpperOfPrefix(Version version)
        {
            // The smallest version after all those starting with the given components.
            if (version.Build < 0)
            {
                // With two components given, 1.2 gives 1.3.
                return new Version(version.Major, version.Minor + 1);
            }

            return version.Revision < 0
                ? new Version(version.Major, version.Minor, version.Build + 1)
                : new Version(version.Major, version.Minor, version.Build, version.Revision + 1);
        }
    }
}
