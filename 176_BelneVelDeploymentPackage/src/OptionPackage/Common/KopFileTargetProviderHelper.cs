using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// A static helper class for the class <see cref="IKopFileTargetProvider" />.
    /// </summary>
    public static class KopFileTargetProviderHelper
    {
        /// <summary>
        /// Return the path where the user file, given by the source file path, will be stored on the control PC
        /// </summary>
        /// <param name="sourceFilePath">The source file path of the file</param>
        /// <param name="krcDirectory">The target directory for all user files</param>
        public static string GetTargetDirectoryForUserFiles([NotNull] string sourceFilePath, string krcDirectory)
        {
            if (sourceFilePath == null)
            {
                throw new ArgumentNullException("sourceFilePath");
            }
            if (string.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentException("sourceFilePath must not be empty");
            }

            return ResolveUserFilePath(sourceFilePath, krcDirectory, false);
        }

        /// <summary>
        /// Return the path of a user file where this file should be stored in the KRC.
        /// This includes the file's name.
        /// </summary>
        /// <param name="sourceFilePath">The source file path of the file</param>
        /// <param name="krcDirectory">The target directory for all user files</param>
        public static string GetKrcTargetPathForUserFile([NotNull] string sourceFilePath, string krcDirectory)
        {
            if (sourceFilePath == null) { throw new ArgumentNullException("sourceFilePath"); }
            if (string.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentException("sourceFilePath must not be empty");
            }

            return ResolveUserFilePath(sourceFilePath, krcDirectory, true);
        }

        /// <summary>
        /// Drops every segment up to and including the first one equal to folderName, ignoring
        /// case. Then it removes the first segment starting with "~". For example,
        /// "X\UserFiles\~tmp\C\A" with "UserFiles" gives ["C","A"]. If folderName is absent, the
        /// whole split list is kept.
        /// </summary>
        internal static List<string> GetRelativeDirectories(string fullDirectoryPath, string folderName)
        {
            var splitStrings = fullDirectoryPath.Split(Path.DirectorySeparatorChar).ToList();
            var offsetString = splitStrings.FirstOrDefault(d => d.Equals(folderName, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(offsetString))
            {
                splitStrings.RemoveRange(0, splitStrings.IndexOf(offsetString) + 1);
            }

            var removeString = splitStrings.FirstOrDefault(d => d.StartsWith("~"));

            if (!string.IsNullOrEmpty(removeString))
            {
                splitStrings.Remove(removeString);
            }

            return splitStrings;
        }

        /// <summary>
        /// Directory mode strips the file name first. After "UserFiles" and "InstallationDirectory"
        /// are removed, a leading "C" or "D" segment becomes an absolute drive root: ["D","Data"]
        /// gives "D:\Data". Any other segments are placed under krcDirectory. With no segments,
        /// krcDirectory itself is returned.
        /// </summary>
        private static string ResolveUserFilePath(string sourceFilePath, string krcDirectory, bool includeFileName)
        {
            if (!includeFileName)
            {
                sourceFilePath = Path.GetDirectoryName(sourceFilePath);
            }
            var pathParts = GetRelativeDirectories(sourceFilePath, "UserFiles");

            var validInstallationDirectoryString =
                pathParts.FirstOrDefault(
                    x =>
                        x.Equals("InstallationDirectory",
                            StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(validInstallationDirectoryString))
            {
                pathParts.RemoveRange(0, pathParts.IndexOf(validInstallationDirectoryString) + 1);
            }

            var mountedDrive = pathParts.FirstOrDefault();

            if (!string.IsNullOrEmpty(mountedDrive) &&
                (mountedDrive.Equals("C", StringComparison.InvariantCultureIgnoreCase)
                || mountedDrive.Equals("D", StringComparison.InvariantCultureIgnoreCase)))
            {
                // The separator is appended to the drive letter because "D:" on its own would be
                // drive-relative when combined.
                pathParts[0] = string.Format("{0}:{1}", mountedDrive, Path.DirectorySeparatorChar);

                return pathParts.ToArray().PathCombine();
            }

            if (pathParts.Any())
            {
                var relativePath = pathParts.ToArray().PathCombine();
                return Path.Combine(krcDirectory, relativePath);
            }

            return krcDirectory;
        }
    }
}
