using System;
using System.Text.RegularExpressions;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper
{
    public class VersionMajorMinorNumberComparer
    {
        #region Methods

        /// <summary>
        /// Every part is optional, so the pattern matches any string; with no digits at the start,
        /// both groups are empty.
        /// </summary>
        private const string Pattern = "(?<Major>(\\d*))\\.?(?<Minor>(\\d*))";
       
        /// <summary>
        /// Helper method that checks if version number (major and possibly minor) equals with another, or returns true if one of them is emptry.
        /// </summary>
        /// <param name="leftVersion">Firmware version that should be checked</param>
        /// <param name="rightVersion">Version from a platform version node</param>
        /// <returns>Returns true if versions match otherwise false</returns>
        public static bool FitsVersionMajorAndMinorNumbers(string leftVersion, string rightVersion)
        {
            // An empty version on either side counts as a wildcard match.
            if (string.IsNullOrEmpty(rightVersion) || string.IsNullOrEmpty(leftVersion))
            {
                return true;
            }
            
            var targetAppVersionRegex = Regex.Match(rightVersion, Pattern);
            var dependencyAppVersionRegex = Regex.Match(leftVersion, Pattern);

            var versionMajorMatch = string.Equals(targetAppVersionRegex.Groups["Major"].Value, dependencyAppVersionRegex.Groups["Major"].Value, StringComparison.InvariantCultureIgnoreCase);
            var versionMinorMatch = true;

            // Minor is compared only when both sides have one: "8" fits "8.3", while "8.2" does
            // not fit "8.3".
            if (!string.IsNullOrEmpty(targetAppVersionRegex.Groups["Minor"].Value) && !string.IsNullOrEmpty(dependencyAppVersionRegex.Groups["Minor"].Value))
            {
                versionMinorMatch = string.Equals(targetAppVersionRegex.Groups["Minor"].Value, dependencyAppVersionRegex.Groups["Minor"].Value, StringComparison.InvariantCultureIgnoreCase);
            }
            
            // Major must match exactly as text, so "08" does not fit "8".
            return versionMajorMatch && versionMinorMatch;
        }
        #endregion
    }
}
