using System.Text.RegularExpressions;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper
{
    public static class DependencyVersionNodeHelper
    {
        /// <summary>
        /// Pattern that matches all dependency nodes which start with ~KSS or VSS.
        /// The pattern matches an Enumber name in the regex group PlatformName and the optional version This version matches and optional VersionMajorMinor in the group VersionMajorMinor.
        /// </summary>
        private const string PlatformPattern = "(^|\\\\)~(?<Platform>[KV]SS( V(\\d)+(\\.\\d{1,5})?)?)(,|:|\\\\|$)";

        /// <summary>
        /// Pattern that matches all dependency nodes which start with ~OPT.
        /// The pattern matches the option name in the group OptionName.
        /// </summary>
        private const string OptionPattern = "(^|\\\\)~(?<Option>OPT [a-zA-Z][\\w.\\-&_ ]+)(,|:|\\\\|$)";

        /// <summary>
        /// Compares a string, with one or more dependency nodes to dependency node pattern (Option or Version), checks which dependency was found and creates a DependencyNodeType. To be used with a file path or a single dependency nodes.
        /// </summary>
        /// <param name="path">The path or dependency node to be tested</param>
        /// <returns>Returns a DependencyNodeType</returns>
        public static DependencyNodeType GetDependencyNodeType(string path)
        {
            // A path without a tilde has no dependency node and counts as common.
            if (string.IsNullOrEmpty(path) || !path.Contains("~"))
            {
                return DependencyNodeType.Common;
            }

            // Platform and option are flags, so a path with both kinds of node carries both.
            var result = (DependencyNodeType)0;

            if (Regex.IsMatch(path, PlatformPattern))
            {
                result |= DependencyNodeType.Platform;
            }

            if (Regex.IsMatch(path, OptionPattern))
            {
                result |= DependencyNodeType.Option;
            }

            if (result != 0)
            {
                return result;
            }

            // A tilde with no recognised marker is reported as invalid rather than common.
            return DependencyNodeType.Invalid;
        }
    }
}
