/*
 * Keeps a list of file backups made before files are changed, and copies them back when the work
 * must be undone. SaveForCompensate copies each existing target file to a fresh random name under
 * the given backup folder and records the pair. Compensate later copies every recorded backup over
 * its target and drops it from the list. Both methods log through the option installation logger
 * under one fixed category name, and a save must happen before a compensate has anything to
 * restore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate
{
    internal class CompensateBackupManager : ICompensateBackupManager
    {
        private const string LoggingName = "Save for compensate";
        /// <summary>
        /// Pending backups in the order they were saved; Compensate empties the list from the
        /// front.
        /// </summary>
        private readonly List<CompensateBackup> compensateBackups;
        private readonly IOptionInstallationLogger optionInstallationLogger;

        internal CompensateBackupManager([NotNull] IOptionInstallationLogger optionInstallationLogger)
        {
            if (optionInstallationLogger == null)
            {
                throw new ArgumentNullException("optionInstallationLogger");
            }
            this.optionInstallationLogger = optionInstallationLogger;
            this.compensateBackups = new List<CompensateBackup>();
        }

        public void Compensate()
        {
            // An entry is removed only after its copy succeeds, so if File.Copy throws, that entry
            // and all later ones stay in the list.
            while (this.compensateBackups.Any())
            {
                CompensateBackup backup = this.compensateBackups.First();
                File.Copy(backup.BackupFullPath, backup.TargetFullPath, true);
                PackageInstallationLogger.Log(this.optionInstallationLogger, LoggingCategory.Info, "[{0}]\tCompensating of '{1}'.", 0, LoggingName, backup.TargetFullPath);
                this.compensateBackups.Remove(backup);
            }
        }

        public void SaveForCompensate(string backupPath, IEnumerable<string> filesToSave)
        {
            foreach (string fileToSave in filesToSave)
            {
                CompensateBackup backup = new CompensateBackup
                {
                    TargetFullPath = fileToSave,
                    BackupFullPath = GetRandomPath(backupPath),
                };

                try
                {
                    // A missing target is skipped with no backup and no list entry, so
                    // compensation will not recreate it.
                    if (!File.Exists(backup.TargetFullPath))
                    {
                        continue;
                    }

                    File.Copy(backup.TargetFullPath, backup.BackupFullPath);
                    PackageInstallationLogger.Log(this.optionInstallationLogger, LoggingCategory.Info, "[{0}]\tBackup created of '{1}'.", 0, LoggingName, backup.TargetFullPath);
                }
                catch (Exception exception)
                {
                    MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.Execution, ErrorCode.FileElementBackup, backup.TargetFullPath);
                    PackageInstallationLogger.Log(this.optionInstallationLogger, LoggingCategory.Error, "[{0}]\t{1}", 0, LoggingName, errorInfo.Message);
                    // Backups saved before the failing file stay in the list and can still be
                    // compensated.
                    throw new LocalizableException(errorInfo, exception);
                }
                this.compensateBackups.Add(backup);
            }
        }

        private static string GetRandomPath(string backupPath)
        {
            string compensateBackupPath;
            do
            {
                // Loops until the random name does not exist yet, so the later File.Copy without
                // overwrite does not collide with an earlier backup.
                compensateBackupPath = System.IO.Path.Combine(backupPath, System.IO.Path.GetRandomFileName());
            }
            while (File.Exists(compensateBackupPath));

            return compensateBackupPath;
        }
    }
}
