using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper
{
    public static class DependencyNodeDataFormatter
    {
        /// <summary>
        /// Formats a PlatformDependencyNodeData into a string that can be used for directory names.
        /// </summary>
        /// <param name="platformDependencyNodeData">PlatformDependencyNodeData to be formatted</param>
        /// <param name="withVersionNodeMarker">Explicitly target a VersionNode (as indicated by the ~)</param>
        /// <returns>Formatted version node string</returns>
        public static string ToFormattedDependencyNodeDataString(this PlatformDependencyNodeData platformDependencyNodeData, bool withVersionNodeMarker)
        {
            // An empty version leaves only the controller type, e.g. "KSS"; otherwise "V" is
            // prefixed, giving "KSS V8.3".
            var version = string.IsNullOrEmpty(platformDependencyNodeData.Version)
                ? string.Empty
                : $"V{platformDependencyNodeData.Version}";

            // Trim removes the trailing space left when the version part is empty.
            var result = $"{platformDependencyNodeData.ControllerType} {version}".Trim();

            if (withVersionNodeMarker)
            {
                // The tilde marks the folder as a dependency node for the path patterns.
                result = $"~{result}";
            }

            return result;
        }

        /// <summary>
        /// Formats a DependencyNodeData into a string that can use for directory names. If the DependencyNodeData could not be mached, returns an empty string.
        /// </summary>
        /// <param name="dependencyNodeData">Depnedency data to be formatted</param>
        /// <param name="withVersionNodeMarker">Explicitly target a VersionNode (as indicated by the ~), only aplies to a VersionNode</param>
        /// <returns>Formatted dependency node string</returns>
        public static string ToFormattedDependencyNodeDataString(this DependencyNodeData dependencyNodeData, bool withVersionNodeMarker = false)
        {
            if(dependencyNodeData is PlatformDependencyNodeData platform) {
                return ToFormattedDependencyNodeDataString(platform, withVersionNodeMarker);
            }

            if(dependencyNodeData is OptionDependencyNodeData option) {
                // The option text is returned as stored, without a tilde.
                return option.Option;
            }
         
            // Any other node kind gives an empty string rather than throwing.
            return string.Empty;
        }
    }
}
