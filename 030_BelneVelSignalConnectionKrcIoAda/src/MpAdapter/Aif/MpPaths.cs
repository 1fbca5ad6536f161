using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif
{
    /// <summary>
    /// A wrapper for the Multiprog paths (DS and EL).
    /// </summary>
    public class MpPaths
    {
        private readonly int minorPart;
        private readonly int majorPart;
        private readonly int buildPart;
        private readonly string installationPath;
        private string vendorName;

        public readonly string ProgramName = "MULTIPROG";

        /// <summary>
        /// Initializes a new instance of the <see cref="MpPaths"/> class.
        /// </summary>
        /// <param name="majorPart">  The major portion of the product version.</param>
        /// <param name="minorPart"> The minor portion of the product version.</param>
        /// <param name="buildPart"> The build portion of the product version. If the installed product version has
        /// a build portion, it will be added to the version folder search.</param>
        /// <param name="installationPath">Multiprog installation path read from registry.</param>
        public MpPaths(int majorPart, int minorPart, int buildPart, string installationPath)
        {
            this.majorPart = majorPart;
            this.minorPart = minorPart;
            this.buildPart = buildPart;
            this.installationPath = installationPath;
        }

        /// <summary>
        /// Gets the vendor name of the multiprog.
        /// </summary>
        /// <value>The name of the vendor.</value>
        public string VendorName
        {
            get
            {
                // The result is cached only once it is non-empty, so an empty result is worked out
                // again on every call.
                if (!string.IsNullOrEmpty(installationPath) && string.IsNullOrEmpty(vendorName))
                {
                    // Takes the second backslash-separated segment, e.g. "C:\A\B" gives "A"; a
                    // path without a backslash leaves the name null.
                    string[] pathParts = installationPath.Split('\\');
                    if (pathParts.Length > 1)
                    {
                        vendorName = pathParts[1];
                    }
                }

                return vendorName;
            }
        }

        /// <summary>
        /// Returns the path to the firmware templates.
        /// </summary>
        /// <param name="commonDataPath">Path read from environment variable.</param>
        /// <param name="versionFolderNames">Array of folder names where the firmware might be found.</param>
        /// <returns>The path to the firmware templates.</returns>
        public string GetTemplatePath(string commonDataPath, string[] versionFolderNames)
        {
            if (string.IsNullOrEmpty(VendorName))
            {
                  return null;
            }

            // For major 5, minor 3 and build 0 this gives "5.*3.*"; a build of 2 gives
            // "5.*3.*2.*". The pattern is unanchored and its dots are not escaped, so it can match
            // anywhere in the folder name.
            string pattern = majorPart.ToString() + ".*" + minorPart.ToString() + ".*";
            if (buildPart > 0)
            {
                pattern += buildPart.ToString() + ".*";
            }

            var regex = new Regex(pattern);
            // The first match in array order wins; a null array makes Where throw
            // ArgumentNullException.
            string versionFolderName = versionFolderNames.Where(f => regex.IsMatch(f)).ToList().FirstOrDefault();
            if (versionFolderName == null)
            {
                return null;
            }

            // The result has the form commonDataPath\VendorName\MULTIPROG\versionFolder\templates.
            return Path.Combine(commonDataPath, Path.Combine(VendorName, ProgramName), versionFolderName, "templates");
        }

        /// <summary>
        /// Returns the paths to all installed Multiprog version folders.
        /// </summary>
        /// <param name="commonDataPath">Path read from environment variable.</param>
        public string[] GetVersionFolders(string commonDataPath)
        {
            // VendorName is not checked here, so a null name makes Path.Combine throw; a missing
            // folder makes GetDirectories throw DirectoryNotFoundException.
            string[] versionFolderNames = Directory.GetDirectories(Path.Combine(commonDataPath, VendorName, ProgramName)).Select(Path.GetFileName).ToArray();
            return versionFolderNames;
        }
    }
}
