/*
 * Turns a build string such as "V4.0.0_Build3426" into a four-part System.Version, and falls back
 * to a two-part product version given at construction when the string does not match. The
 * constructor checks the fallback once, so Parse can build a Version from it without further
 * checks.
 */
using System;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Dtms.Common.Fdt
{
    /// <summary>
    /// Handles TFS build number format like V4.0.0_Build3426
    /// </summary>
    internal class BuildVersionParser : IVersionParser
    {
        private const string ProductVersionRegex = "^\\d+.\\d+$";
        /// <summary>
        /// The four groups are major, minor, build and revision; "V8.0.0_Build5117" gives
        /// 8.0.0.5117.
        /// </summary>
        private const string TfsBuildRegex = "^V(\\d+)\\.(\\d+)\\.(\\d+)_Build(\\d+)$";
        private readonly string productVersionAsFallBack;

        public BuildVersionParser(string productVersionAsFallBack)
        {
            if (productVersionAsFallBack == null) throw new ArgumentNullException("productVersionAsFallBack");
            if (!Regex.IsMatch(productVersionAsFallBack, ProductVersionRegex))
            {
                throw new InvalidOperationException("Product version '{0}' should be a version with 2 digits (i.e 4.0)".FormatInvariant(productVersionAsFallBack));
            }
            this.productVersionAsFallBack = productVersionAsFallBack;
        }

        public Version Parse(string version)
        {
            if (version == null) throw new ArgumentNullException("version");

            // Parse is case-insensitive, so "v8.0.0_build5117" also matches; any other shape
            // returns the fallback instead of throwing.
            if (!Regex.IsMatch(version, TfsBuildRegex, RegexOptions.IgnoreCase))
            {
                return new Version(productVersionAsFallBack);
            }

            Match match = Regex.Match(version, TfsBuildRegex, RegexOptions.IgnoreCase);
            // A digit group too large for Int32 makes int.Parse throw OverflowException.
            int major = int.Parse(match.Groups[1].Value);
            int minor = int.Parse(match.Groups[2].Value);
            int build = int.Parse(match.Groups[3].Value);
            int revision = int.Parse(match.Groups[4].Value);
            return new Version(major, minor, build, revision);
        }
    }
}
