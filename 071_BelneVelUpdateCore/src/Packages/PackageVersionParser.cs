/*
 * Matches a version string against one regular expression and builds a PackageVersion from its
 * named groups, using -1 for an absent patch or build number and null for absent text parts.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BelneVel.Update.Core.Packages
{
    /// <summary>
    /// Reads the forms PackageVersion writes: "1.2", "1.2.3", "1.2.3.4", "1.2.3-beta", "1.2.3 HF1",
    /// "1.2.3-beta #4" and any of them followed by "+metadata".
    /// </summary>
    public static class PackageVersionParser
    {
        /// <summary>
        /// After major.minor, a "-" starts a prerelease label, while whitespace not followed by "#"
        /// starts a hotfix text that stops before "+" or "#"; "#n" and "+meta" may follow either,
        /// and each number may carry a leading minus.
        /// </summary>
        private static readonly Regex VersionRegex = new Regex(
            @"^\s*(?<major>-?\d+)\.(?<minor>-?\d+)(\.(?<patch>-?\d+)(\.(?<build>-?\d+))?)?" +
            @"(-(?<pre>[0-9A-Za-z.\-]+)|\s+(?!#)(?<hotfix>[^+#]+?))?(\s*#(?<build2>\d+))?(\+(?<meta>\S*))?\s*$",
            RegexOptions.Compiled);

        public static PackageVersion Parse(string version)
        {
            if (version == null) throw new ArgumentNullException(nameof(version));
            if (!TryParse(version, out var result))
            {
                throw new FormatException($"Invalid version format '{version}'.");
            }

            return result;
        }

        public static bool TryParse(string value, out PackageVersion version)
        {
            version = null;
            if (string.IsNullOrWhiteSpace(value)) return false;
            var match = VersionRegex.Match(value);
            if (!match.Success) return false;

            var build = match.Groups["build"].Success ? ToInt(match.Groups["build"].Value)
                : match.Groups["build2"].Success ? ToInt(match.Groups["build2"].Value) : -1;
            version = new PackageVersion(
                ToInt(match.Groups["major"].Value),
                ToInt(match.Groups["minor"].Value),
                match.Groups["patch"].Success ? ToInt(match.Groups["patch"].Value) : -1,
                build,
                match.Groups["pre"].Success ? match.Groups["pre"].Value : null,
                match.Groups["hotfix"].Success ? match.Groups["hotfix"].Value : null,
                match.Groups["meta"].Success ? match.Groups["meta"].Value : null);
            return true;
        }

        /// <summary>
        /// Digits beyond the int range make int.Parse throw OverflowException.
        /// </summary>
        private static int ToInt(string text) => int.Parse(text, CultureInfo.InvariantCulture);
    }
}
