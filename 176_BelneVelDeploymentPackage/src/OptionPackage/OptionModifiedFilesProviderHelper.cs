/*
 * Builds lazily evaluated sequences of user files that a KOP file container adds or removes on the
 * KRC target, each paired with flags for whether a history copy exists, whether to use it and
 * whether that choice can be overridden. Both internal methods first rewrite each file element's
 * target path through ApplyTargetPath, then read the option's user-files history by option name
 * (Reinstall history when adding, UnInstall history when removing) and match entries by
 * case-insensitive path. Being iterators, they do nothing until enumerated, and each new
 * enumeration repeats the path rewriting and history lookups.
 */
using System.Collections.Generic;
using System.Linq;

using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Common operations for KRC and SYRITIA <see cref="IOptionModifiedFilesProvider"/>.
    /// </summary>
    internal static class OptionModifiedFilesProviderHelper
    {
        #region Internal Methods

        /// <summary>
        /// Gets the user files to add.
        /// </summary>
        /// <param name="modificationType">Type of the modification.</param>
        /// <param name="kopFileContainer">The KOP file container.</param>
        /// <param name="userFileTargetProvider">The user file target provider.</param>
        /// <param name="userFilesHistoryManager">The user files history manager.</param>
        /// <returns>
        /// The user files info list.
        /// </returns>
        internal static IEnumerable<ModifiedFile> GetUserFilesToAdd(ModificationType modificationType, IKopFileContainer kopFileContainer, IUserFileTargetProvider userFileTargetProvider, IUserFilesHistoryManager userFilesHistoryManager)
        {
            var instructionOperationType = kopFileContainer.InstructionOperationType;
            var userFiles = kopFileContainer.GetFiles(KopFileType.UserFiles);
            var userFileConfigurations = kopFileContainer.KopConfigurationContainer.UserFilesConfigurations;
            // Holds configurations whose UserFilePath has been mapped under the same "C:\\KRC"
            // root, so they can be matched against file target paths below.
            var cachedUserFilesConfiguration = new List<UserFilesConfiguration>();
            foreach (var userFileConfiguration in userFileConfigurations)
            {
                // The mapped path is assigned to the object returned by Clone rather than to the
                // configuration held by the container.
                var newUserFileConfiguration = (UserFilesConfiguration)userFileConfiguration.Clone();
                newUserFileConfiguration.UserFilePath = userFileTargetProvider.GetKrcTargetPathForUserFile(userFileConfiguration.UserFilePath, "C:\\KRC");
                cachedUserFilesConfiguration.Add(newUserFileConfiguration);
            }

            foreach (var userFile in userFiles)
            {
                // Must run before ActionParameter is read below, since the history and
                // configuration matches compare against the path as it stands after this call.
                ApplyTargetPath(userFile, userFileTargetProvider);

                // For SetAngleOffset history counts as available without any lookup; the ||
                // short-circuits, so the Reinstall history is not read in that case.
                var isUserFileHistoryAvailable = instructionOperationType == InstructionOperationType.SetAngleOffset
                                                     || IsUserFileHistoryAvailable(kopFileContainer, userFile.Manifest.ActionParameter, userFilesHistoryManager);

                // Both flags stay true when no configuration matches the file; if several match,
                // the first in configuration order decides.
                var ignoreFileHistoryOnUpdate = true;
                var ignoreFileHistoryOnReinstall = true;
                var userFileConfiguration = cachedUserFilesConfiguration.FirstOrDefault(configuration => configuration.UserFilePath.Equals(userFile.Manifest.ActionParameter, System.StringComparison.InvariantCultureIgnoreCase));
                if (userFileConfiguration != null)
                {
                    ignoreFileHistoryOnReinstall = userFileConfiguration.IgnoreFileHistoryOnReinstall;
                    ignoreFileHistoryOnUpdate = userFileConfiguration.IgnoreFileHistoryOnUpdate;
                }

                // UseHistoryRecognizer combines history availability, the two ignore flags and the
                // operation type into the final decision; the override flag below does not take
                // the update flag into account.
                var useHistory = UseHistoryRecognizer.GetUseHistory(
                    isUserFileHistoryAvailable,
                    ignoreFileHistoryOnUpdate,
                    ignoreFileHistoryOnReinstall,
                    instructionOperationType);

                var useHistoryCanBeOverridden = UseHistoryRecognizer.GetUseHistoryCanBeOverridden(
                    isUserFileHistoryAvailable,
                    ignoreFileHistoryOnReinstall,
                    instructionOperationType);

                // Yielded one at a time, so a caller that stops enumerating early leaves later
                // files without their target path applied.
                yield return new SystemUserFileModifiedFile(
                    modificationType,
                    ExecutionTarget.Krc,
                    userFile.Manifest.ActionParameter,
                    isUserFileHistoryAvailable,
                    useHistory,
                    useHistoryCanBeOverridden,
                    userFile);
            }
        }

        /// <summary>
        /// Gets the user files to remove.
        /// </summary>
        /// <param name="modificationType">Type of the modification.</param>
        /// <param name="kopFileContainer">The KOP file container.</param>
        /// <param name="userFileTargetProvider">The user file target provider.</param>
        /// <param name="userFilesHistoryManager">The user files history manager.</param>
        /// <returns>
        /// The user files info list.
        /// </returns>
        internal static IEnumerable<ModifiedFile> GetUserFilesToRemove(ModificationType modificationType, IKopFileContainer kopFileContainer, IUserFileTargetProvider userFileTargetProvider, IUserFilesHistoryManager userFilesHistoryManager)
        {
            var userFiles = kopFileContainer.GetFiles(KopFileType.UserFiles);

            foreach (var userFile in userFiles)
            {
                // Applied here as well, so removal paths are compared in the same mapped form used
                // when adding.
                ApplyTargetPath(userFile, userFileTargetProvider);

                var targetPath = userFile.Manifest.ActionParameter;

                // The uninstall history is read again for every user file; as with the reinstall
                // lookup, a null result means the file is not in the history.
                var backupMetaData = userFilesHistoryManager.GetHistories(kopFileContainer.OptionName, UserFilesHistoryType.UnInstall);
                var isFileInBackupHistory = backupMetaData != null && backupMetaData.FileHistoryFileMappings.Any(fileHistory =>
                    fileHistory.SourceFilePath.Equals(targetPath, System.StringComparison.InvariantCultureIgnoreCase));

                // For removals the history is used exactly when the file is found in the backup
                // history; there is no ignore setting.
                var useHistory = isFileInBackupHistory;

                yield return new SystemUserFileModifiedFile(
                    modificationType,
                    ExecutionTarget.Krc,
                    targetPath,
                    isFileInBackupHistory,
                    useHistory, 
                    false,
                    userFile);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Changes the file element in place, so the element inside the container keeps the new
        /// target path after enumeration.
        /// </summary>
        private static void ApplyTargetPath(FileElementInfo userFile, IUserFileTargetProvider userFileTargetProvider)
        {
            // The directory is derived from the file's source path, with "C:\\KRC" passed as the
            // root.
            var targetPath = userFileTargetProvider.GetTargetDirectoryForUserFiles(userFile.SourceFilePath, "C:\\KRC");
            userFile.ApplyTargetPath(targetPath);
        }

        private static bool IsUserFileHistoryAvailable(IKopFileContainer kopFileContainer, string fullName, IUserFilesHistoryManager userFilesHistoryManager)
        {
            // Read once per user file; a null result means there is no Reinstall history, so the
            // file is reported as having none.
            var latestHistoryMetaData = userFilesHistoryManager.GetHistories(kopFileContainer.OptionName, UserFilesHistoryType.Reinstall);
            return latestHistoryMetaData != null && latestHistoryMetaData.FileHistoryFileMappings.Any(mapping =>
                mapping.SourceFilePath.Equals(fullName, System.StringComparison.InvariantCultureIgnoreCase));
        }
        #endregion
    }
}
