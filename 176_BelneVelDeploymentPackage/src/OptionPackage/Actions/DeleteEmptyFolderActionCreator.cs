/*
 * Turns the folders of files being deleted into DeleteEmptyFolderAction steps ordered deepest
 * first, so each child folder comes before its parent.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;

    using JetBrains.Annotations;

    [ExcludeFromCodeCoverage]
    internal class DeleteEmptyFolderActionCreator
    {
        #region Public Methods and Operators

        /// <summary>
        /// Runs lazily as an iterator: nothing is collected until the result is enumerated.
        /// </summary>
        internal static IEnumerable<Installer.DeleteEmptyFolderAction> CreateDeleteEmptyFolderActions(
            IEnumerable<Installer.DeleteAction> deleteActions,
            [NotNull] string targetDirectory,
            bool deleteTargetDirectory = false)
        {
            var folders = new List<string>();
            
            if (deleteTargetDirectory) folders.Add(targetDirectory);
            
            foreach (var deleteAction in deleteActions)
            {
                var filePath = Path.GetDirectoryName(deleteAction.FilePath);

                if (!IsDriveFolder(filePath))
                {
                    // Example: file C:\A\B\f.txt gives directory C:\A\B, parts C:, A and B, and
                    // prefixes C:\A and C:\A\B; starting at two parts skips C: alone, and a file
                    // directly in C:\ is already skipped by IsDriveFolder.
                    var filePathParts = filePath.Split('\\');

                    for (int i = 2; i <= filePathParts.Length; i++) // i = 2 to not delete the drive letter folder
                    {
                        var subFilePath = string.Join("\\", filePathParts.Take(i).ToArray());
                        if (!string.IsNullOrEmpty(subFilePath)) if(!folders.Contains(subFilePath)) folders.Add(subFilePath);
                    }
                }
            }

            // Sorting by length puts longer, deeper paths first; subOrder then numbers them 1, 2,
            // 3 in that order.
            folders = folders.OrderByDescending(path => path.Length).ToList();
            var subOrder = 0;
            foreach (var folderPath in folders)
            {
                // The flag is true when the folder path begins with targetDirectory.
                var pathIdentical = folderPath.StartsWith(targetDirectory);
                yield return new Installer.DeleteEmptyFolderAction(folderPath, pathIdentical, ++subOrder);
            }
        }

        #endregion

        #region Methods

        // Check if the parent folder is a drive path
        // e.g. C:
        // null because parent folder of C: is not existing
        private static bool IsDriveFolder(string folderPathToDelete)
        {
            var driveLetterFolder = Path.GetDirectoryName(folderPathToDelete);
            return driveLetterFolder == null;
        }

        #endregion
    }
}
