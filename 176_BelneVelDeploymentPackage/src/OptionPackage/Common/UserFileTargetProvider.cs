using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Class with purpose to get the target path for user defined files.
    /// </summary>
    public class UserFileTargetProvider : IUserFileTargetProvider
    {
        /// <summary>
        /// Gets the absolute directory for user defined files.
        /// This directory is the dir in which the user defined file (at least one at) will be located.
        /// </summary>
        /// <param name="sourceFilePath">The source file path of the user defined file.</param>
        /// <param name="krcDirectory">The krc directory.</param>
        /// <returns>The absolute directory where the files should be copied.</returns>
        /// <exception cref="System.ArgumentNullException">sourceFilePath</exception>
        /// <exception cref="System.ArgumentException">sourceFilePath must not be empty</exception>
        public string GetTargetDirectoryForUserFiles([NotNull] string sourceFilePath, string krcDirectory)
        {
            // Throws for a null path before the empty check so that callers get the more specific
            // exception.
            if (sourceFilePath == null)
            {
                throw new ArgumentNullException("sourceFilePath");
            }

            if (string.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentException("sourceFilePath must not be empty");
            }

            return this.ResolveUserFilePath(sourceFilePath, krcDirectory, false);
        }

        /// <summary>
        /// Gets the absolute directory for user defined files.
        /// This directory is the path of the user defined file.
        /// </summary>
        /// <param name="sourceFilePath">The source file path of the user defined file.</param>
        /// <param name="krcDirectory">The krc directory.</param>
        /// <returns>The absolute directory where the files should be copied.</returns>
        /// <exception cref="System.ArgumentNullException">sourceFilePath</exception>
        /// <exception cref="System.ArgumentException">sourceFilePath must not be empty</exception>
        public string GetKrcTargetPathForUserFile([NotNull] string sourceFilePath, string krcDirectory)
        {
            if (sourceFilePath == null)
            {
                throw new ArgumentNullException("sourceFilePath");
            }

            if (string.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentException("sourceFilePath must not be empty");
            }

            return this.ResolveUserFilePath(sourceFilePath, krcDirectory, true);
        }

        /// <summary>
        /// Gets the relative directory of the origin user defined file to a given folder name.
        /// </summary>
        /// <param name="fullDirectoryPath">The full directory path.</param>
        /// <param name="folderName">The folder name.</param>
        /// <returns>The relative directory of the origin user defined file to the given folder name.</returns>
        public List<string> GetRelativeDirectories(string fullDirectoryPath, string folderName)
        {
            // Splits only on the platform separator; a path written with "/" stays as one segment.
            List<string> relativeDirectories = fullDirectoryPath.Split(Path.DirectorySeparatorChar).ToList();

            // additionally consider a folder level UserTech which could exist
            string folderInPath = relativeDirectories.FirstOrDefault(d => d.Equals(folderName, StringComparison.InvariantCultureIgnoreCase));

            // if such a folder is available remove the folders above it
            if (!string.IsNullOrEmpty(folderInPath))
            {
                // remove all folder names from file path until the folder is reached
                relativeDirectories.RemoveRange(0, relativeDirectories.IndexOf(folderInPath) + 1);
            }

            // remove all folders starting with a tilde
            var startsWith = relativeDirectories.FirstOrDefault(d => d.StartsWith("~"));
            // Every tilde segment is removed; the loop ends once none is left.
            while (!string.IsNullOrEmpty(startsWith))
            {
                relativeDirectories.Remove(startsWith);

                startsWith = relativeDirectories.FirstOrDefault(d => d.StartsWith("~"));
            }

            return relativeDirectories;
        }

        /// <summary>
        /// Resolves the user file path.
        /// </summary>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="krcDirectory">The krc directory.</param>
        /// <param name="includeFileName">if set to <c>true</c> [include file name].</param>
        /// <returns>The krc path for the user defined file.</returns>
        private string ResolveUserFilePath(string sourceFilePath, string krcDirectory, bool includeFileName)
        {
            // The directory variant drops the file name first, so the result is the folder and not
            // the file path.
            if (!includeFileName)
            {
                // return the directory in which the file stands
                sourceFilePath = Path.GetDirectoryName(sourceFilePath);
            }

            var relativePath = this.GetRelativeDirectories(sourceFilePath, "UserFiles");

            // remove "maintained" information, it is allowed to write it after UserFiles, but should not appear in KRC filepath.
            var maintainedFolder = relativePath.FirstOrDefault(x => x.Equals("InstallationDirectory", System.StringComparison.InvariantCultureIgnoreCase));
            if (!string.IsNullOrEmpty(maintainedFolder))
            {
                relativePath.RemoveRange(0, relativePath.IndexOf(maintainedFolder) + 1);
            }

            var firstSegment = relativePath.FirstOrDefault();
            if (!string.IsNullOrEmpty(firstSegment))
            {
                // A bare "C" or "D" first segment is an absolute drive path, so the controller
                // directory is not used. Example: ["D","X"] gives "D:\X".
                if (firstSegment.Equals("C", StringComparison.InvariantCultureIgnoreCase) ||
                    firstSegment.Equals("D", StringComparison.InvariantCultureIgnoreCase))
                {
                    // replace "C" or "D" with "C:\" or "D:\" to generate a valid path to store user defined file
                    relativePath[0] = string.Format("{0}:{1}", firstSegment, Path.DirectorySeparatorChar);
                    return StringExtensions.PathCombine(relativePath.ToArray());
                }
            }

            // A segment already in "C:" form is made absolute too; any drive letter is accepted
            // here.
            if (!string.IsNullOrEmpty(firstSegment) && firstSegment.Length > 1 && firstSegment.ElementAt(1) == ':')
            {
                // replace "C:" or "D:" with "C:\" or "D:\" to generate a valid path to store user defined file
                relativePath[0] = string.Format("{0}{1}", firstSegment, Path.DirectorySeparatorChar);
                return StringExtensions.PathCombine(relativePath.ToArray());
            }

            if (relativePath.Any())
            {
                string relativePathString = StringExtensions.PathCombine(relativePath.ToArray());
                // Relative leftovers are placed under the controller directory. Example: ["R","P"]
                // gives "<krc>\R\P".
                return Path.Combine(krcDirectory, relativePathString);
            }

            // Nothing left after the cuts means the controller directory itself.
            return krcDirectory;
        }
    }
}
