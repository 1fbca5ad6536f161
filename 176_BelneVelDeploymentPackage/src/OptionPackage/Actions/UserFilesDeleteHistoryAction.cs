/*
 * Clears an option's saved user-files history and keeps a copy so it can be rolled back.
 * Initialize maps the installation action to a history type and resolves the history directory for
 * the option's display name. Execute copies that directory into a random folder under the session
 * backup path and then saves an empty history list. Compensate copies the backup back, so
 * Initialize must run before Execute and Execute before Compensate.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Backup user files history for compensation.
    /// </summary>
    /// <inheritDoc />
    public class UserFilesDeleteHistoryAction : InstallPackageElementAction
    {
        private readonly IUserFilesHandlingDataContext userFilesHandlingDataContext;
        private readonly IUserFilesHandlingOperationContext userFilesHandlingOperationContext;
        /// <summary>
        /// Stays null when no history directory existed. Compensate treats that as nothing to
        /// restore.
        /// </summary>
        private string backupPath;
        private string userFilesHistoryPath;
        private UserFilesHistoryType userFilesHistoryType;

        internal UserFilesDeleteHistoryAction(IUserFilesHandlingDataContext userFilesHandlingDataContext, IUserFilesHandlingOperationContext userFilesHandlingOperationContext)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = userFilesHandlingDataContext.OptionDescription.Identifier, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserFilesHistoryDelete), (int)InstallSequence.UserFilesHistoryDelete)
        {
            this.userFilesHandlingDataContext = userFilesHandlingDataContext;
            this.userFilesHandlingOperationContext = userFilesHandlingOperationContext;
        }

        /// <inheritdoc />
        public override void Compensate()
        {
            if (!string.IsNullOrEmpty(backupPath))
            {
                DirectoryCopy(backupPath, userFilesHistoryPath);
                Log(LoggingCategory.Info, "[{0}]\tAction compensate for {1}.", 21, Name, userFilesHistoryPath);
            }
        }

        /// <inheritdoc />
        public override void Execute(IInstallationSession session)
        {
            Backup(session);
            // Saving an empty list clears the history. The option's MinVersion string is passed as
            // the version.
            userFilesHandlingOperationContext.UserFilesHistoryManager.SaveHistory(userFilesHandlingDataContext.OptionDescription.DisplayName,
                                                                                  new List<HistoryFileDescription>(), 
                                                                                  userFilesHandlingDataContext.OptionDescription.MinVersion.ToString(),
                                                                                  userFilesHistoryType);
        }

        /// <inheritDoc />
        public override void Initialize(IInstallationSession environment)
        {
            // Installation and Update both map to Reinstall, and Uninstallation maps to UnInstall.
            // Any other value throws InvalidEnumArgumentException, so Execute never runs with an
            // unset type.
            switch (userFilesHandlingDataContext.InstallationAction)
            { 
                case InstallationAction.Installation:
                case InstallationAction.Update: 
                    userFilesHistoryType = UserFilesHistoryType.Reinstall;
                    break;
                case InstallationAction.Uninstallation:
                    userFilesHistoryType = UserFilesHistoryType.UnInstall;
                    break;
                default:
                    throw new InvalidEnumArgumentException("userFilesHandlingDataContext.InstallationAction", (int)userFilesHandlingDataContext.InstallationAction, typeof(InstallationAction));
            }

            userFilesHistoryPath =  userFilesHandlingOperationContext.UserFilesHistoryDataAccess.GetBackupDirectory(userFilesHistoryType, userFilesHandlingDataContext.OptionDescription.DisplayName);
        }

        private void Backup(IInstallationSession session)
        {
            try
            {
                // A missing history directory means no backup is made. Execute still saves the
                // empty history.
                if (!DirectoryExists(userFilesHistoryPath))
                {
                    return;
                }

                // A random file name keeps this backup separate from others that share the session
                // backup path.
                backupPath = Path.Combine(session.BackupPath, Path.GetRandomFileName());

                Log(LoggingCategory.Info, "[{0}]\tAction creating Backup for {1} at {2}", null, Name, userFilesHistoryPath, backupPath);
                DirectoryCopy(userFilesHistoryPath, backupPath);
            }
            catch (Exception e)
            {
                // Any failure during the check or the copy becomes an InstallerException carrying
                // a FolderElementBackup error. Execute then stops before SaveHistory, and the
                // history is left untouched.
                MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.FileSystemAccess, ErrorCode.FolderElementBackup, userFilesHistoryPath);
                Log(LoggingCategory.Error, errorInfo.Message);

                throw new InstallerException(errorInfo, ElementInfo.Manifest, e);
            }
        }
    }
}
