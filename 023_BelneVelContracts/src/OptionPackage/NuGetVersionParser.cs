/*
 * Turns version range text into a ParsedDependencyVersion and back again. Parse splits the text on
 * ';' into a lower and an upper part. It reads '[' or '(' and ']' or ')' as inclusive or exclusive
 * bounds, and tidies each bound by dropping empty dot segments. Text without ';' becomes a fixed
 * range whose two bounds are equal and included. ToNuGetVersion writes the same bracket-and-';'
 * form back out.
 */
using System;
using System.Linq;
using System.Text;

namespace BelneVel.Contracts.OptionPackage
{
    /// <summary>
    /// Version interval with string bounds. A null or empty bound means that side has no limit, and
    /// each flag says whether its bound lies inside the range.
    /// </summary>
    public class ParsedDependencyVersion
    {
        public ParsedDependencyVersion(string minimumVersion, string maximumVersion, bool minimumIncluded, bool maximumIncluded)
        {
            MaximumIncluded = maximumIncluded;
            MaximumVersion = maximumVersion;
            MinimumIncluded = minimumIncluded;
            MinimumVersion = minimumVersion;
        }

        public bool MaximumIncluded { get; set; }

        public string MaximumVersion { get; set; }

        public bool MinimumIncluded { get; set; }

        public string MinimumVersion { get; set; }
    }
    /// <summary>
    /// Parser for Version strings like ([1,0;2)). Also plain 
    /// versions are allowed. In that case the version is handled as fixed version
    /// like ([1.0;1.0]).
    /// </summary>
    public static class NuGetVersionParser
    {
        /// <summary>
        /// Null or empty input throws ArgumentNullException. When ';' is present, only the first
        /// two parts are read, so in '1.0;2.0;3.0' the '3.0' is ignored.
        /// </summary>
        public static ParsedDependencyVersion Parse(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentNullException("version");
            }

            var minMaxStrings = version.Split(';');
            var firstString = minMaxStrings[0].Trim();

            if (minMaxStrings.Length > 1)
            {
                // Both flags start false, and the two helpers overwrite them in every branch. For
                // example, '[1.0;2.0)' ends with minimum 1.0 included and maximum 2.0 excluded.
                var dependencyVersion = new ParsedDependencyVersion(null, null, false, false);
                ParseMinimumVersion(firstString, dependencyVersion);
                ParseMaximumVersion(minMaxStrings, dependencyVersion);
                return dependencyVersion;
            }

            // there is just one version -> no open interval
            if (firstString.StartsWith("[") && firstString.EndsWith("]"))
            {
                // '[1.0]' is stripped to '1.0' and becomes the fixed range 1.0 to 1.0. The inner
                // text is taken as it is, without the System.Version check used below.
                firstString = RemoveBrackets(firstString);
                firstString = RemoveEmptyEntries(firstString);
                return CreateDependencyVersionFromVersion(firstString);
            }

            try
            {
                // Only serves to validate the text. System.Version needs two to four numeric
                // parts, so '1.0' passes, while '1', '(1.0)' and '[1.0' fail and become an
                // ArgumentException.
                new Version(firstString);
                return CreateDependencyVersionFromVersion(firstString);
            }
            catch (Exception)
            {
                throw new ArgumentException("The version range must not start or end with brackets if just a version is given.", firstString);
            }
        }

        /// <summary>
        /// Null or empty bounds are left out of the text. For example, minimum 1.0 included with no
        /// maximum and MaximumIncluded true gives '[1.0;]', and the result of Parse('1.0') gives
        /// back '[1.0;1.0]'.
        /// </summary>
        public static string ToNuGetVersion(this ParsedDependencyVersion dependencyVersion)
        {
            var builder = new StringBuilder();
            if (dependencyVersion.MinimumIncluded)
            {
                builder.Append("[");
            }
            else
            {
                builder.Append("(");
            }

            if (!string.IsNullOrEmpty(dependencyVersion.MinimumVersion))
            {
                builder.Append(dependencyVersion.MinimumVersion);
            }

            builder.Append(";");

            if (!string.IsNullOrEmpty(dependencyVersion.MaximumVersion))
            {
                builder.Append(dependencyVersion.MaximumVersion);
            }

            if (dependencyVersion.MaximumIncluded)
            {
                builder.Append("]");
            }
            else
            {
                builder.Append(")");
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// Strips the first character, then the last, trimming after each step, so '[ 1.0 ]'
        /// becomes '1.0'.
        /// </summary>
        private static string RemoveBrackets(string versionString)
        {
            return RemoveMaximumBracket(RemoveMinimumBracket(versionString));
        }

        private static ParsedDependencyVersion CreateDependencyVersionFromVersion(string versionString)
        {
            return new ParsedDependencyVersion(RemoveEmptyEntries(versionString), RemoveEmptyEntries(versionString), true, true);
        }

        /// <summary>
        /// An empty second part means no upper bound: it is stored as null but flagged as included.
        /// A trailing ')' excludes the bound, while ']' or no bracket at all includes it.
        /// </summary>
        private static void ParseMaximumVersion(string[] minMaxStrings, ParsedDependencyVersion dependencyVersion)
        {
            var maxVersionString = minMaxStrings[1].Trim();
            if (string.IsNullOrEmpty(maxVersionString))
            {
                dependencyVersion.MaximumVersion = null;
                dependencyVersion.MaximumIncluded = true;
                return;
            }

            var lastChar = maxVersionString.Last();
            if (lastChar == ')')
            {
                dependencyVersion.MaximumVersion = RemoveEmptyEntries(RemoveMaximumBracket(maxVersionString));
                dependencyVersion.MaximumIncluded = false;
            }
            else if (lastChar == ']')
            {
                dependencyVersion.MaximumVersion = RemoveEmptyEntries(RemoveMaximumBracket(maxVersionString));
                dependencyVersion.MaximumIncluded = true;
            }
            else
            {
                dependencyVersion.MaximumVersion = RemoveEmptyEntries(maxVersionString);
                dependencyVersion.MaximumIncluded = true;
            }
        }

        /// <summary>
        /// Drops the last character, whatever it is. Callers only pass text already known to end in
        /// ')' or ']'.
        /// </summary>
        private static string RemoveMaximumBracket(string versionString)
        {
           return versionString.Substring(0, versionString.Length - 1).Trim();
        }

        /// <summary>
        /// Mirrors ParseMaximumVersion for the first part. A bare '(' leaves MinimumVersion as an
        /// empty string, not null.
        /// </summary>
        private static void ParseMinimumVersion(string versionString, ParsedDependencyVersion dependencyVersion)
        {
            if (string.IsNullOrEmpty(versionString))
            {
                dependencyVersion.MinimumVersion = null;
                dependencyVersion.MinimumIncluded = true;
                return;
            }

            var firstChar = versionString[0];
            if (firstChar == '(')
            {
                dependencyVersion.MinimumVersion = RemoveEmptyEntries(RemoveMinimumBracket(versionString));
                dependencyVersion.MinimumIncluded = false;
            }
            else if (firstChar == '[')
            {
                dependencyVersion.MinimumVersion = RemoveEmptyEntries(RemoveMinimumBracket(versionString));
                dependencyVersion.MinimumIncluded = true;
            }
            else
            {
                dependencyVersion.MinimumVersion = RemoveEmptyEntries(versionString);
                dependencyVersion.MinimumIncluded = true;
            }
        }

        private static string RemoveMinimumBracket(string versionString)
        {
            return versionString.Substring(1).Trim();
        }

        /// <summary>
        /// Rejoins the non-empty dot segments, so '1..2.' becomes '1.2' and '' stays ''.
        /// </summary>
        private static string RemoveEmptyEntries(string versionString)
        {
            var split = versionString.Split(new[] {"."}, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(".", split);
        }
    }
}
