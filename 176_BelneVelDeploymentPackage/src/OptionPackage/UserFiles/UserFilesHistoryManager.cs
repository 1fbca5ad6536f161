/*
 * Manages user-file backup histories for one option and history type on top of
 * IUserFilesHistoryDataAccess. SaveHistory clears the option's backup folder, then maps each file
 * to its own name with a fresh random extension, then hands the metadata over to be copied and
 * written. Restore and ShouldBeRestored both read the saved metadata and keep only mappings with
 * rooted paths that are not on the ignore list. SaveAsZip saves a history into a work folder and
 * packs it as a .zkop archive. StoreFromZip unpacks such an archive into a backup folder. The
 * instance remembers every extension it has handed out, so target names stay unique across all
 * saves made through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Syritia.Components;

using JetBrains.Annotations;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public class UserFilesHistoryManager : IUserFilesHistoryManager
    {
        /// <summary>
        /// Only grows and is never cleared, so an extension is handed out at most once per manager
        /// instance.
        /// </summary>
        private readonly List<string> usedExtensions;
        private readonly IUserFilesHistoryDataAccess userFilesHistoryDataAccess;

        public UserFilesHistoryManager([NotNull] IUserFilesHistoryDataAccess userFilesHistoryDataAccess)
        {
            if (userFilesHistoryDataAccess == null)
            {
                throw new ArgumentNullException("userFilesHistoryDataAccess");
            }
            this.userFilesHistoryDataAccess = userFilesHistoryDataAccess;
            usedExtensions = new List<string>();
        }

        public void Compensate(string optionName, UserFilesHistoryType userFilesHistoryType)
        {
            // Discards the saved history for this option and type by deleting its whole backup
            // folder.
            var backupDirectory = userFilesHistoryDataAccess.GetBackupDirectory(userFilesHistoryType, optionName);
            userFilesHistoryDataAccess.DeleteBackupFolder(backupDirectory);
        }

        public void Restore(string optionName, UserFilesHistoryType userFilesHistoryType, IEnumerable<string> userFilesToIgnoreHistory)
        {
            // The filter is a lazy iterator, so the metadata is read only when the data access's
            // Restore enumerates it.
            var filesToRestore = GetRecoveryRelevantFileHistoryFileMappings(userFilesHistoryType, userFilesToIgnoreHistory, optionName);
            var backUpDirectory = userFilesHistoryDataAccess.GetBackupDirectory(userFilesHistoryType, optionName);
            userFilesHistoryDataAccess.Restore(backUpDirectory, filesToRestore);
        }

        public void SaveHistory(string optionName, IList<HistoryFileDescription> filesToWriteHistory, string version, UserFilesHistoryType userFilesHistoryType)
        {
            if (string.IsNullOrEmpty(optionName))
            {
                throw new ArgumentException("optionName must not be null or empty");
            }

            var backupDirectory = userFilesHistoryDataAccess.GetBackupDirectory(userFilesHistoryType, optionName);

            // The old backup is removed before the empty check, so calling with no files clears
            // any existing history.
            if (Directory.Exists(backupDirectory))
            {
                userFilesHistoryDataAccess.DeleteBackupFolder(backupDirectory);
            }

            // A null list throws ArgumentNullException here, after the old folder has already been
            // deleted.
            if (!filesToWriteHistory.Any())
            {
                return;
            }

            FileHistoryBackupMetaData optionBackupMetaData;

            optionBackupMetaData = new FileHistoryBackupMetaData
            {
                OptionName = optionName,
                OptionVersion = version
            };

            foreach (var historyFileDescription in filesToWriteHistory)
            {
                var fileHistoryFileMapping = new FileHistoryFileMapping
                {
                    IsDeletedFile = historyFileDescription.IsDeletedFile,
                    SourceFilePath = historyFileDescription.SourceFilePath,
                };
                var fileName = Path.GetFileName(historyFileDescription.SourceFilePath);
                // Path.ChangeExtension replaces the original extension: C:\data\config.xml becomes
                // config.ab3, while a second config.xml from another folder gets a different
                // extension.
                fileHistoryFileMapping.TargetFilePath = Path.ChangeExtension(fileName, GetRandomExtension());
                optionBackupMetaData.FileHistoryFileMappings.Add(fileHistoryFileMapping);
            }
            userFilesHistoryDataAccess.Write(backupDirectory, optionBackupMetaData);
        }

        public string SaveAsZip(string optionName, string optionVersion, IEnumerable<string> filesToBackup, string targetPath)
        {
            // For targetPath T, option "Foo" and version "1.0", the history goes to T\Zip and the
            // archive to T\Foo_1.0.zkop.
            string workPath = Path.Combine(targetPath, "Zip");
            string fileName = $"{optionName}_{optionVersion}.zkop";
            string zipFilePath = Path.Combine(targetPath, fileName);
            // Every file is marked as not deleted. ToDictionary throws ArgumentException if the
            // same path string appears twice.
            SaveHistory(optionName, optionVersion, workPath, filesToBackup.ToDictionary(
                s => s,
                s => false
            ));
            using (ZipFile zipFile = new ZipFile(zipFilePath))
            {
                zipFile.AddDirectory(workPath);
                zipFile.Save();
            }

            // The work folder goes once the archive is saved, leaving only the .zkop file under
            // targetPath.
            Directory.Delete(workPath, true);
            return zipFilePath;
        }

        public void StoreFromZip(string zipPath, string optionName, UserFilesHistoryType userFilesHistoryType, [NotNull] string targetDirectory)
        {
            if (targetDirectory == null)
            {
                throw new ArgumentNullException(nameof(targetDirectory));
            }

            // Extraction always starts from an empty target folder, so files from an earlier
            // backup cannot mix with the archive's files.
            if (Directory.Exists(targetDirectory))
            {
                DirectoryExtended.DeleteFailSafe(targetDirectory, true);
            }

            Directory.CreateDirectory(targetDirectory);

            // The option's FileManipulationHistories folder under C:\KRC_OPTION is also removed
            // whenever a backup is stored from an archive.
            string fileManipulationHistoriesPath = @"C:\KRC_OPTION\{0}\FileManipulationHistories".FormatInvariant(optionName);
            if (Directory.Exists(fileManipulationHistoriesPath))
            {
                DirectoryExtended.DeleteFailSafe(fileManipulationHistoriesPath, true);
            }

            using (var zipFile = new ZipFile(zipPath))
            {
                var entryFileNames = new string[zipFile.EntryFileNames.Count];
                // Names are copied into an array first, so the loop runs over a snapshot and not
                // over the archive's live name collection.
                zipFile.EntryFileNames.CopyTo(entryFileNames, 0);
                foreach (var fileEntry in entryFileNames.Where(element => zipFile[element] != null))
                {
                    // Entries whose resolved path would land outside the target folder are
                    // skipped, and nothing is logged.
                    if (!IsInsideDirectory(targetDirectory, fileEntry))
                    {
                        continue;
                    }

                    zipFile[fileEntry].Extract(targetDirectory, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        private static bool IsInsideDirectory(string directory, string entryName)
        {
            var fullDirectory = Path.GetFullPath(directory);
            // The trailing separator stops a sibling such as ...\REINST2 from matching the prefix
            // ...\REINST.
            var prefix = fullDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? fullDirectory : fullDirectory + Path.DirectorySeparatorChar;
            var entryPath = Path.GetFullPath(Path.Combine(fullDirectory, entryName));
            // The entry is resolved against the folder, so "..\x.txt" under
            // C:\KRC_OPTION\FOO\REINST becomes C:\KRC_OPTION\FOO\x.txt, which does not start with
            // the prefix and is rejected. Case is ignored, as in Windows paths.
            return entryPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        public void StoreFromZip(string zipPath, string optionName, UserFilesHistoryType userFilesHistoryType)
        {
            // Unpacks into the standard backup folder for the option and type, where GetHistories
            // and Restore look.
            var backupDirectory = userFilesHistoryDataAccess.GetBackupDirectory(userFilesHistoryType, optionName);
            StoreFromZip(zipPath, optionName, userFilesHistoryType, backupDirectory);
        }

        public bool ShouldBeRestored(IEnumerable<string> userFilesToIgnoreHistory, InstallationAction installationAction, string optionName, UserFilesHistoryType userFilesHistoryType)
        {
            // True when at least one saved mapping survives the filter.
            return GetRecoveryRelevantFileHistoryFileMappings(userFilesHistoryType, userFilesToIgnoreHistory, optionName).Any();
        }

        public FileHistoryBackupMetaData GetHistories(string optionName, UserFilesHistoryType userFilesHistoryType)
        {
            // Empty metadata, not null, when no ~backup.xml exists for this option and type.
            return userFilesHistoryDataAccess.Read(userFilesHistoryDataAccess.GetBackupDirectory(userFilesHistoryType, optionName));
        }

        private string GetRandomExtension()
        {
            string extension;
            do
            {
                // Path.GetRandomFileName returns an 8.3 name such as "abcdefgh.xyz", and
                // Substring(1) drops the dot, giving "xyz". The loop draws again until the
                // extension is unused.
                extension = Path.GetExtension(Path.GetRandomFileName()).Substring(1);
            }
            while (usedExtensions.Contains(extension));
            usedExtensions.Add(extension);

            return extension;
        }

        private IEnumerable<FileHistoryFileMapping> GetRecoveryRelevantFileHistoryFileMappings(UserFilesHistoryType userFilesHistoryType, IEnumerable<string> userFilesToIgnoreHistory, string optionName)
        {
            var backupDirectory = userFilesHistoryDataAccess.GetBackupDirectory(userFilesHistoryType, optionName);
            var backup = userFilesHistoryDataAccess.Read(backupDirectory);
            if (backup == null)
            {
                // Either null case ends the sequence with no items instead of throwing.
                yield break;
            }

            if (backup.FileHistoryFileMappings == null)
            {
                yield break;
            }

            // Both sides are lowercased, so paths on the ignore list match regardless of case. A
            // null ignore list throws when this runs on the first enumeration.
            var lowerUserFilePathsToIgnore = userFilesToIgnoreHistory.Select(filePath => filePath.ToLowerInvariant()).ToList();

            foreach (var fileHistoryFileMapping in backup.FileHistoryFileMappings)
            {
                var filePath = fileHistoryFileMapping.SourceFilePath;
                // Mappings with a relative source path are also skipped, so only rooted paths are
                // ever restored.
                if (lowerUserFilePathsToIgnore.Contains(filePath.ToLowerInvariant()) || !Path.IsPathRooted(filePath))
                {
                    continue;
                }

                yield return fileHistoryFileMapping;
            }
        }

        /// <summary>
        /// Works like the public SaveHistory, but the folder is given by the caller and each path
        /// carries its deleted flag. There is no empty check here, so an empty dictionary still
        /// reaches Write, which then writes no metadata.
        /// </summary>
        private void SaveHistory(string optionName, string version, string backupDirectory, Dictionary<string, bool> filesToSave)
        {
            if (Directory.Exists(backupDirectory))
            {
                userFilesHistoryDataAccess.DeleteBackupFolder(backupDirectory);
            }
            FileHistoryBackupMetaData optionBackupMetaData = new FileHistoryBackupMetaData
            {
                OptionName = optionName,
                OptionVersion = version
            };
            foreach (var kvp in filesToSave)
            {
                FileHistoryFileMapping fileHistoryFileMapping = new FileHistoryFileMapping
                {
                    IsDeletedFile = kvp.Value,
                    SourceFilePath = kvp.Key,
                };
                fileHistoryFileMapping.TargetFilePath = Path.ChangeExtension(Path.GetFileName(kvp.Key), GetRandomExtension());
                optionBackupMetaData.FileHistoryFileMappings.Add(fileHistoryFileMapping);
            }
            userFilesHistoryDataAccess.Write(backupDirectory, optionBackupMetaData);
        }
    }
}
