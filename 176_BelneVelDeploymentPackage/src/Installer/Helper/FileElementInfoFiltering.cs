using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.DeploymentPackage.Installer.Helper
{
    /// <summary>
    /// A container for file filtering methods and regular expressions.
    /// </summary>
    public static class FileElementInfoFiltering
    {
        public const string DllExtension = "*.dll";
        public const string OExtension = "*.o";
        internal const string AppcertExtension = "*.appcert";
        internal const string KfdExtension = "*.kfd";
        internal const string KopExtension = "*.kop";
        internal const string KxrExtension = "*.kxr";
        internal const string MsiExtension = "*.msi";
        internal const string PolcertExtension = "*.polcert";
        public static readonly Regex IsMatchSmartHmiConfigRegex = new Regex(@"^SmartHMI\.(.*)\.config$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Finds all files withing a specified directory and filters all files that have a specific extensions.
        /// </summary>
        /// <param name="files">The list of all files to be filtered.</param>
        /// <param name="pathFilter">The directory path containing the file.</param>
        /// <returns>
        /// List of filtered files
        /// </returns>
        internal static Dictionary<string, FileElementInfo> FilterFilesByDirectoryPath(this Dictionary<string, FileElementInfo> files, string pathFilter)
        {
            // Keys must start with a backslash followed by the filter. The match is a
            // case-sensitive, culture-aware prefix test.
            return files.Where(x => x.Key.StartsWith($@"\{pathFilter}")).ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// This method checks if the specified file (packageElementInfo) is in the given list (regularExpressions).
        /// </summary>
        /// <param name="packageElementInfo">The package element info.</param>
        /// <param name="regularExpressions">The regular expressions.</param>
        /// <returns>is true if the file is in the list, otherwise false</returns>
        internal static bool IsFileMatchingAnyExtension(this PackageElementInfo packageElementInfo, params Regex[] regularExpressions)
        {
            // With no patterns given, nothing matches.
            if (regularExpressions == null || regularExpressions.Length == 0)
            {
                return false;
            }

            // Only file elements are supported; any other element info throws rather than
            // returning false.
            var fileElementInfo = packageElementInfo as FileElementInfo;

            if (fileElementInfo == null)
            {
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.UnsupportedElementInfo);
            }

            // The patterns are tested against the file name only, never the directory part.
            var filename = Path.GetFileName(fileElementInfo.SourceFilePath);

            if (string.IsNullOrEmpty(filename))
            {
                // file does not exist on the filesystem
                return false;
            }

            // test if the file extension of this file is in the list
            return regularExpressions.Any(regex => regex.IsMatch(filename));
        }

        /// <summary>
        /// Works out if a file info is a ~Templates.config in a case-insensitive way.
        /// </summary>
        /// <param name="fileInfo">File info object to test.</param>
        /// <returns>Returns true if the fileInfo object is a templates config.</returns>
        internal static bool IsTemplatesConfig(FileElementInfo fileInfo)
        {
            if (fileInfo == null)
            {
                return false;
            }

            // The name comparison ignores case, so "~templates.CONFIG" counts as a templates
            // config.
            var file = new FileInfo(fileInfo.SourceFilePath);
            if (file.Name.Equals(@"~Templates.config", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }
    }
}
