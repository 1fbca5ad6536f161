/*
 * Moves user-file backups on and off disk. Write copies each existing source file into the backup
 * folder under its mapped name and, when any mapping has a source path, saves the metadata there
 * as ~backup.xml. Read loads that file back. Restore copies the backup files over their original
 * paths. ReadFromZip takes the metadata straight from an archive without unpacking the rest.
 * Backup folders sit at a fixed location per option name and history type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

using Syritia.Components;

using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Temp;
using BelneVel.DeploymentPackage.Logging;

using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public class UserFilesHistoryDataAccess : IUserFilesHistoryDataAccess
    {
        /// <summary>
        /// Shares the backup folder with the copied user files, and ReadFromZip looks for an
        /// archive entry with exactly this name.
        /// </summary>
        private const string BackupFileName = "~backup.xml";

        private readonly IOptionInstallationLogger logger;

        public UserFilesHistoryDataAccess([NotNull] IOptionInstallationLogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            this.logger = logger;
        }

        public void Write(string backupDirectory, [NotNull] FileHistoryBackupMetaData fileHistoryBackupMetaData)
        {
            if (!Directory.Exists(backupDirectory))
            {
                Directory.CreateDirectory(backupDirectory);
            }

            var backupFilePath = Path.Combine(backupDirectory, BackupFileName);
            foreach (var fileHistoryFileMapping in fileHistoryBackupMetaData.FileHistoryFileMappings)
            {
                // Missing source files are skipped without logging, but their mappings still go
                // into the metadata; Restore later finds no backup copy for them and skips them
                // too.
                if (File.Exists(fileHistoryFileMapping.SourceFilePath))
                {
                    var sourceFilePath = fileHistoryFileMapping.SourceFilePath;
                    var targetFilePath = Path.Combine(backupDirectory, fileHistoryFileMapping.TargetFilePath);
                    // The target name carries a random extension from the manager, so two sources
                    // with the same file name do not overwrite each other here.
                    File.Copy(sourceFilePath, targetFilePath, true);
                    logger.Log(LoggingCategory.Info, "[UserFilesHistory]\tBackuped target user file '{0}' into '{1}'", sourceFilePath, targetFilePath);
                }
            }

            // If no mapping has a source path, no ~backup.xml is written, and Read then reports
            // empty metadata for this folder.
            if (fileHistoryBackupMetaData.FileHistoryFileMappings.Any(mapping => !string.IsNullOrEmpty(mapping.SourceFilePath)))
            {
                fileHistoryBackupMetaData.SerializeToFile(backupFilePath);
            }
        }

        public void DeleteBackupFolder(string backupDirectory)
        {
            DirectoryExtended.DeleteFailSafe(backupDirectory, true);
        }

        public FileHistoryBackupMetaData Read(string backupDirectory)
        {
            var backupFilePath = Path.Combine(backupDirectory, BackupFileName);
            // A missing metadata file yields an empty instance rather than null, so callers can
            // enumerate its mappings straight away.
            if (!File.Exists(backupFilePath))
            {
                return new FileHistoryBackupMetaData();
            }
            return XmlSerializerHelper.DeserializeFromFile<FileHistoryBackupMetaData>(backupFilePath);
        }

        /// <summary>
        /// Satisfies the interface by forwarding to the static method, which stays callable without
        /// an instance.
        /// </summary>
        FileHistoryBackupMetaData IUserFilesHistoryDataAccess.ReadFromZip(string zipFilePath)
        {
            return ReadFromZip(zipFilePath);
        }

        public void Restore(string backUpDirectory, IEnumerable<FileHistoryFileMapping> filesToRestore)
        {
            foreach (var fileHistoryFileMapping in filesToRestore)
            {
                var backupFilePath = Path.Combine(backUpDirectory, fileHistoryFileMapping.TargetFilePath);
                var sourceFilePath = fileHistoryFileMapping.SourceFilePath;

                // Recreates the original folder first, because File.Copy throws
                // DirectoryNotFoundException when the target's folder is missing.
                var directoryName = Path.GetDirectoryName(sourceFilePath);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }

                // A mapping marked deleted leaves a file that exists again untouched; its backup
                // is copied only when the original is absent.
                if (fileHistoryFileMapping.IsDeletedFile && File.Exists(sourceFilePath))
                {
                    continue;
                }

                // Mappings whose backup copy is missing are skipped silently.
                if (File.Exists(backupFilePath))
                {
                    logger.Log(LoggingCategory.Info, "[UserFilesHistory]\tRestored user file from '{0}' into '{1}'", backupFilePath, sourceFilePath);
                    File.Copy(backupFilePath, sourceFilePath, true);
                }
            }
        }

        public string GetBackupDirectory(UserFilesHistoryType userFilesHistoryType, string optionName)
        {
            // The option name is upper-cased and the type picks the leaf folder: Uninstall with
            // "myOpt" gives C:\KRC_OPTION\MYOPT\UNINST, and every other type gives ...\REINST.
            return string.Format(userFilesHistoryType == UserFilesHistoryType.Uninstall ? @"C:\KRC_OPTION\{0}\UNINST" : @"C:\KRC_OPTION\{0}\REINST", optionName.ToUpperInvariant());
        }

        public static FileHistoryBackupMetaData ReadFromZip([NotNull] string zipFilePath)
        {
            if (zipFilePath == null)
            {
                throw new ArgumentNullException("zipFilePath");
            }

            using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
            {
                using (TempDirectory tempDirectory = new TempDirectory())
                {
                    var tempFile = Path.Combine(tempDirectory.Path, BackupFileName);
                    // Matches by entry Name, so the file may sit in any folder of the archive.
                    // Single throws InvalidOperationException if no entry or more than one entry
                    // has that name.
                    archive.Entries.Single(x => x.Name == BackupFileName).ExtractToFile(tempFile);
                    // The result is deserialized before the temporary folder is disposed, so
                    // returning from inside the using blocks is fine.
                    return XmlSerializerHelper.DeserializeFromFile<FileHistoryBackupMetaData>(tempFile);
                }
            }
        }
    }
}
