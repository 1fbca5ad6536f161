/*
 * Manages the backup directory and its dated history folders around a commit. StoreHistory trims
 * old history folders. It then moves the current backup files into a folder named after the active
 * project's last write time, or deletes them when history is suppressed or the count is zero.
 * Commit moves the files prepared in a temporary folder into the backup directory or into a new
 * dated folder, and Cleanup deletes the temporary folder. Commit sets the moveFailed flag and
 * Cleanup reads it, so a Cleanup after a failed Commit keeps the unmoved files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Enums;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage;

namespace BelneVel.BackupManagerService.Implementation
{

    /// <summary>
    /// The file and directory lists come from the caller. latestBackupFiles is never refreshed
    /// here, while backupDirectories loses an entry each time an old backup is deleted.
    /// </summary>
    public class HistoryLogic : IHistoryLogic
    {
        readonly IList<DirectoryInfo> backupDirectories;
        /// <summary>
        /// Number of dated backup folders to keep; at zero or less, no history folder is created
        /// and existing ones are all trimmed.
        /// </summary>
        readonly int backupHistoryCount;
        readonly IFileSystemAccess fileSystemAccess;
        readonly IList<FileInfo> latestBackupFiles;
        readonly string projectBackupDirectoryPath;
        string preparationPath;
        /// <summary>
        /// Set by each MoveBackupFiles call and read by Cleanup; it stays false until a commit
        /// runs.
        /// </summary>
        bool moveFailed;

        public HistoryLogic(string projectBackupDirectoryPath, int historyCount, IList<FileInfo> latestBackupFiles, IList<DirectoryInfo> backupDirectories, IFileSystemAccess fileSystemAccess)
        {
            this.latestBackupFiles = latestBackupFiles;
            this.backupDirectories = backupDirectories;
            this.fileSystemAccess = fileSystemAccess;

            this.projectBackupDirectoryPath = projectBackupDirectoryPath;
            backupHistoryCount = historyCount;

            SuppressHistory = false;
        }

        /// <summary>
        /// Returns early, leaving all files in place, when the backup directory does not exist or
        /// no active project file is found, because the history folder is named from that file's
        /// time.
        /// </summary>
        public void StoreHistory()
        {
            DateTime? activeProjectDateTime = null;

            if (SuppressHistory)
            {
                DeleteLatestBackupFiles();
                return;
            }

            if (fileSystemAccess.DirectoryExists(projectBackupDirectoryPath))
            {
                RemoveNeedlessBackups();
                // Old folders are trimmed before the new one is created, so the new folder brings
                // the count back up to the limit.
                activeProjectDateTime = GetActiveProjectLastWriteTime(latestBackupFiles);
            }

            if (!activeProjectDateTime.HasValue) return;

            if (backupHistoryCount > 0)
            {
                var historyDir = CreateNewHistoryDir(activeProjectDateTime.Value);
                foreach (var info in latestBackupFiles)
                {
                    var destination = Path.Combine(historyDir, info.Name);
                    try
                    {
                        fileSystemAccess.Move(info.FullName, destination);
                    }
                    catch (IOException)
                    {
                        // A file that cannot be moved is logged and left behind; the remaining
                        // files are still moved.
                        LogHelper.WriteError("Could not move file from '" + info.FullName + "' to '" + destination + "' while creating history");
                    }
                }
            }
            else
            {
                DeleteLatestBackupFiles();
            }
        }

        /// <summary>
        /// Moves only the top-level files of the preparation folder. With CreateDateTimeDirectory
        /// set they go to a new folder named from the current time, otherwise straight into the
        /// backup directory. Returns the destination, or null when the preparation folder is
        /// missing or any move failed.
        /// </summary>
        public string Commit()
        {
            if (!fileSystemAccess.DirectoryExists(PreparationPath))
            {
                LogHelper.WriteWarning("Can not commit backup! Directory doesn't exist: " + PreparationPath);
                return null;
            }
            if (CreateDateTimeDirectory)
            {
                string commitDir = CreateNewHistoryDir(DateTime.Now);
                return MoveBackupFiles(PreparationPath, commitDir);
            }

            return MoveBackupFiles(PreparationPath, projectBackupDirectoryPath);
        }

        public string PreparationPath
        {
            // A new GUID-named folder under the system temp path is chosen on first read and kept
            // after that; the folder itself is not created here.
            get { return preparationPath ?? (preparationPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())); }
            set { preparationPath = value; }
        }

        public void Cleanup()
        {
            // A file that could not be moved at commit is kept in the preparation folder.
            if (moveFailed) return;
            // Deletes the folder with its contents, including any subfolders that Commit did not
            // move.
            fileSystemAccess.DeleteDirectoryFailSafe(PreparationPath, true);
        }

        public bool CreateDateTimeDirectory { get; set; }

        public bool SuppressHistory { get; set; }

        string CreateNewHistoryDir(DateTime activeProjectDateTime)
        {
            // The name comes only from the timestamp, so two backups with the same time map to one
            // folder; an existing folder with that name is deleted with its contents and then
            // recreated.
            string historyDir = Path.Combine(projectBackupDirectoryPath, RestorePointHelper.CreateInvariantFolderName(activeProjectDateTime));

            try
            {
                if (fileSystemAccess.DirectoryExists(historyDir))
                {
                    fileSystemAccess.DeleteDirectoryFailSafe(historyDir, true);
                }
                fileSystemAccess.CreateDirectory(historyDir);
                // The creation time is set to the given timestamp, for example the active
                // project's last write time, not the current time.
                fileSystemAccess.SetDirectoryCreationTime(historyDir, activeProjectDateTime);
                return historyDir;
            }
            catch (UnauthorizedAccessException ex)
            {
                LogHelper.WriteError("UnauthorizedAccessException during Backup to directory '{0}'. Error: {1}", historyDir, ex.Message);

                // Only access denial is translated; other exceptions from creating the folder
                // propagate.
                throw new BackupPermissionException(BackupManagerError.NetworkAccessDenied, historyDir);
            }
        }

        void DeleteLatestBackupFiles()
        {
            // If history size is zero then we simply keep the BackupDirectory up to date, but don't store any history
            foreach (var info in latestBackupFiles)
            {
                try
                {
                    fileSystemAccess.DeleteFile(info.FullName);
                }
                catch (IOException)
                {
                    LogHelper.WriteError("Could not delete file '" + info.FullName + "' while creating history");
                }
            }
        }

        void DeleteOldestBackup()
        {
            // The folder whose full path sorts first counts as the oldest. First() is safe here
            // because the list always holds at least as many entries as the caller's positive
            // counter.
            var oldestBackup = backupDirectories.OrderBy(folder => folder.FullName).First();
            try
            {
                fileSystemAccess.DeleteDirectoryFailSafe(oldestBackup.FullName, true);
                // The entry leaves the list only after a successful delete; on failure it stays,
                // but the caller's counter still drops, so the loop ends.
                backupDirectories.Remove(oldestBackup);
            }
            catch (UnauthorizedAccessException ex)
            {
                LogHelper.WriteWarning("No permissions to delete oldest backups in folder '{0}'. Error: {1}", oldestBackup, ex);
            }
            catch (IOException ex)
            {
                LogHelper.WriteWarning("IO Error while deleting oldest backups in folder '{0}'. Error: {1}", oldestBackup, ex);
            }
        }

        DateTime? GetActiveProjectLastWriteTime(IEnumerable<FileInfo> fileInfos)
        {
            if (fileInfos == null) return null;

            // The first .wvs or .asz file that is not a base or initial project counts as the
            // active project; both the extension and the name checks are case-sensitive.
            FileInfo projectFileInfo = fileInfos.FirstOrDefault(fi =>
                    (fi.Extension.Equals(".wvs") || fi.Extension.Equals(".asz")) && (
                    ! fi.Name.StartsWith("BaseProject.") &&
                    ! fi.Name.StartsWith("InitialProject.")));

            if (projectFileInfo == null) return null;

            return fileSystemAccess.GetLastWriteTime(projectFileInfo.FullName);
        }

        string MoveBackupFiles(string sourceDirectory, string destinationDirectory)
        {
            LogHelper.WriteInfo("Moving backup files to '" + destinationDirectory + "'");

            var sourcePaths = fileSystemAccess.GetFiles(sourceDirectory, "*", SearchOption.TopDirectoryOnly);
            // Reset on each call, so Cleanup reflects only the latest commit.
            moveFailed = false;
            foreach (var sourcePath in sourcePaths)
            {
                if (sourcePath != null)
                {
                    var destinationPath = Path.Combine(destinationDirectory, Path.GetFileName(sourcePath));

                    try
                    {
                        fileSystemAccess.Move(sourcePath, destinationPath);
                    }
                    catch (IOException)
                    {
                        LogHelper.WriteError("Could not move file from '{0}' to '{1}' while commiting backup", sourcePath, destinationPath);
                        moveFailed = true;
                    }
                }
            }
            // One failed move makes the whole commit return null, even though the other files were
            // moved.
            return moveFailed ? null : destinationDirectory;
        }

        void RemoveNeedlessBackups()
        {
            int currentBackupsCount = backupDirectories.Count();
            LogHelper.WriteInfo("Remove needless backups: existingBackups {0}, HistoryCount: {1}", currentBackupsCount, backupHistoryCount);

            // Deletes until fewer folders than the history count remain. Example: with a count of
            // 3 and 5 folders, it deletes 3 and leaves 2; with a count of 0, it deletes every
            // folder.
            while (currentBackupsCount >= backupHistoryCount && currentBackupsCount > 0)
            {
                DeleteOldestBackup();
                currentBackupsCount--;
            }
        }
    }
}
