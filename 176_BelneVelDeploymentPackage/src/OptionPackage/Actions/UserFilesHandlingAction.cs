/*
 * Builds the child actions that handle an option's user files during installation, update or
 * uninstallation. Initialize calls AddChildren, which first adds a backup action. It then adds
 * delete and copy actions for installation and update, or delete actions for the previously copied
 * files on uninstallation. After those come a restore action, empty-folder cleanup for the delete
 * actions added so far, and a history deletion action. The data context supplies the file lists
 * and the installation action, and the operation context supplies the providers, the history
 * manager and the compensate backup manager that the restore child receives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.Helper;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Installing and uninstallation handling of a user file (i.e. backup, remove and restore).
    /// </summary>
    public class UserFilesHandlingAction : InstallAction
    {
        /// <summary>
        /// Paths starting with either root, compared case-insensitively, are dropped from the hard
        /// drive deletion list; e.g. krc:\R1\a.src is dropped while C:\Data\a.src is kept.
        /// </summary>
        private const string ConfigRoot = @"Config:\";
        private const string KrcRoot = @"KRC:\";
        private readonly IUserFilesHandlingDataContext userFilesHandlingDataContext;
        private readonly IUserFilesHandlingOperationContext userFilesOperationContext;

        public UserFilesHandlingAction(IUserFilesHandlingOperationContext userFilesOperationContext, IUserFilesHandlingDataContext userFilesHandlingDataContext)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = userFilesHandlingDataContext.OptionDescription.Identifier, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserFilesHandling), userFilesHandlingDataContext.OptionDescription.Identifier, (int)InstallSequence.UserFilesHandling)
        {
            this.userFilesOperationContext = userFilesOperationContext;
            this.userFilesHandlingDataContext = userFilesHandlingDataContext;
        }

        /// <summary>
        /// Empty because this action copies and deletes nothing itself; the file work is held by
        /// the children that Initialize adds.
        /// </summary>
        public override void Compensate()
        {
        }

        public override void Execute(IInstallationSession session)
        {
        }

        public override void Initialize(IInstallationSession environment)
        {
            AddChildren();
        }

        /// <summary>
        /// Collects every file the backup child must save. Hard drive files slated for deletion are
        /// marked as deleted files. Each modified user file is added by its KRC path when its
        /// mapped KRC path exists and it passes ShouldBackupModifiedFile.
        /// </summary>
        private void AddBackupUserFilesAction()
        {
            IEnumerable<string> filesToDelete = GetHardDriveFilesToDelete();
            IEnumerable<SystemUserFileModifiedFile> modifiedFiles = this.userFilesHandlingDataContext.SystemUserFileModifiedFiles;
            List<HistoryFileDescription> historyFilesOfBackupAction = filesToDelete.Select(fileToDelete => new HistoryFileDescription
            {
                SourceFilePath = fileToDelete,
                IsDeletedFile = true
            }).ToList();
            // The existence test here uses the mapped KRC path, while ShouldBackupModifiedFile
            // separately checks the package source and the manifest target.
            foreach (SystemUserFileModifiedFile modifiedFile in modifiedFiles.Where(modifiedFile => System.IO.File.Exists(this.GetKrcFilePath(modifiedFile.FileElementInfo.SourceFilePath))))
            {
                string sourceFilePath = modifiedFile.FileElementInfo.SourceFilePath;
                if (this.ShouldBackupModifiedFile(modifiedFile, sourceFilePath))
                {
                    string krcFile = this.GetKrcFilePath(sourceFilePath);
                    historyFilesOfBackupAction.Add(new HistoryFileDescription
                    {
                        SourceFilePath = krcFile,
                        IsDeletedFile = false
                    });
                }
            }

            IUserFilesHistoryManager historyManager = this.userFilesOperationContext.UserFilesHistoryManager;

            this.Children.Add(new BackupUserFilesAction(historyFilesOfBackupAction, this.userFilesHandlingDataContext.InstallationAction, this.userFilesHandlingDataContext.OptionDescription, historyManager));
        }

        /// <summary>
        /// Returns false unless both the source file and the manifest ActionParameter target exist.
        /// For installation it then returns true. For uninstallation and update it returns true
        /// only when the MD5 hashes differ, so an unchanged file on update yields false and is not
        /// backed up.
        /// </summary>
        private bool ShouldBackupModifiedFile(SystemUserFileModifiedFile modifiedFile, string sourceFilePath)
        {
            string targetFilePath = modifiedFile.FileElementInfo.Manifest.ActionParameter;
            bool hardDriveFileExists = System.IO.File.Exists(sourceFilePath);
            bool isUserFileOnSystem = System.IO.File.Exists(targetFilePath);
            if (!hardDriveFileExists || !isUserFileOnSystem)
            {
                return false;
            }
            if (this.userFilesHandlingDataContext.InstallationAction != InstallationAction.Uninstallation
                && this.userFilesHandlingDataContext.InstallationAction != InstallationAction.Update)
            {
                return true;
            }
            bool needsUpdating = !ChangedFileProvider.CompareFilesByHash(sourceFilePath, targetFilePath);
            return needsUpdating;
        }

        /// <summary>
        /// The backup child is added before the switch, so it precedes the copy and delete
        /// children; an unknown InstallationAction throws after that child is already in Children.
        /// </summary>
        private void AddChildren()
        {
            this.AddBackupUserFilesAction();

            switch (this.userFilesHandlingDataContext.InstallationAction)
            {
                case InstallationAction.Installation:
                case InstallationAction.Update:
                    this.AddUserFilesDeleteAction();
                    this.AddUserFilesCopyAction();
                    break;
                case InstallationAction.Uninstallation:
                    this.AddDeleteUserFilesActionThatWhereCopiedAtInstallation();
                    break;
                default:
                    throw new InvalidEnumArgumentException("userFilesHandlingDataContext.InstallationAction", (int)this.userFilesHandlingDataContext.InstallationAction, typeof(InstallationAction));
            }

            this.AddRestoreUserFilesAction();
            // Takes the DeleteAction children from whichever branch ran, so the cleanup children
            // come after every deletion in the list.
            this.AddDeleteFolderEmptyActions(Children.OfType<DeleteAction>(), this.userFilesHandlingDataContext.OptionPackageInstallationPath);
            this.AddUserFilesDeleteHistoryAction();
        }

        private void AddUserFilesDeleteHistoryAction()
        {
            this.Children.Add(new UserFilesDeleteHistoryAction(this.userFilesHandlingDataContext, this.userFilesOperationContext));
        }

        /// <summary>
        /// Uninstallation deletes each modified user file through the same FileElementInfo that the
        /// copy branch uses on installation.
        /// </summary>
        private void AddDeleteUserFilesActionThatWhereCopiedAtInstallation()
        {
            foreach (SystemUserFileModifiedFile modifiedFile in this.userFilesHandlingDataContext.SystemUserFileModifiedFiles)
            {
                this.Children.Add(new DeleteAction(modifiedFile.FileElementInfo, 200));
            }
        }

        private void AddUserFilesDeleteAction()
        {
            // GetHardDriveFilesToDelete is queried again here, so the provider runs a second time
            // after AddBackupUserFilesAction used it; each path gets a manifest with action Delete
            // and the path as ActionParameter.
            IEnumerable<FileElementInfo> filesToDeleteFileElementInfo = GetHardDriveFilesToDelete()
                                                                   .Select(fileToDelete => new FileElementInfo(new ExternalFileManifest()
                                                                                              {
                                                                                                  Action = "Delete",
                                                                                                  ActionParameter = fileToDelete,
                                                                                              }, 0, fileToDelete));

            foreach (FileElementInfo fileToDelete in filesToDeleteFileElementInfo)
            {
                this.Children.Add(new DeleteAction(fileToDelete, 200));
            }
        }

        private void AddRestoreUserFilesAction()
        {
            // Files with UseHistory false go on the ignore list, and the paths of all modified
            // files are passed alongside; e.g. with A using history and B not, the restore child
            // gets A and B plus the ignore list B.
            List<string> userfilesToWriteIgnoreList = new List<string>();
            List<SystemUserFileModifiedFile> systemUserFiles = this.userFilesHandlingDataContext.SystemUserFileModifiedFiles.ToList();
            userfilesToWriteIgnoreList.AddRange(systemUserFiles.Where(modifiedFile => !modifiedFile.UseHistory).Select(modifiedFile => modifiedFile.Path));

            this.Children.Add(new RestoreUserFilesAction(this.userFilesOperationContext.CompensateBackupManager
                                                                             , userFilesHandlingDataContext.SystemUserFileModifiedFiles.Select(modifiedFile => modifiedFile.Path)
                                                                             , userFilesHandlingDataContext.InstallationAction
                                                                             , userfilesToWriteIgnoreList
                                                                             , this.userFilesHandlingDataContext.OptionDescription.Identifier
                                                                             , this.userFilesOperationContext.UserFilesHistoryManager));
        }

        /// <summary>
        /// Passes the data context's update flag on to each copy.
        /// </summary>
        private void AddUserFilesCopyAction()
        {
            foreach (SystemUserFileModifiedFile modifiedFile in this.userFilesHandlingDataContext.SystemUserFileModifiedFiles)
            {
                this.Children.Add(new CopyAction(modifiedFile.FileElementInfo, 100, this.userFilesHandlingDataContext.IsOptionUpdate));
            }
        }

        private void AddDeleteFolderEmptyActions(IEnumerable<DeleteAction> deleteActions, string targetDirectory)
        {
            IEnumerable<DeleteEmptyFolderAction> deleteFolderEmptyActions = DeleteEmptyFolderActionCreator.CreateDeleteEmptyFolderActions(deleteActions, targetDirectory, false);
            foreach (DeleteEmptyFolderAction deleteFolderEmptyAction in deleteFolderEmptyActions)
            {
                this.Children.Add(deleteFolderEmptyAction);
            }
        }

        /// <summary>
        /// Deferred query: every call asks the OptionFileDeleteProvider again for this option,
        /// controller type and firmware version, then filters out KRC and Config rooted paths.
        /// </summary>
        private IEnumerable<string> GetHardDriveFilesToDelete()
        {
            IEnumerable<string> diskFilesToDelete = this.userFilesOperationContext.OptionFileDeleteProvider.GetFileDeleteFiles(this.userFilesHandlingDataContext.OptionDescription, this.userFilesHandlingDataContext.ControllerType, this.userFilesHandlingDataContext.FirmwareVersion);
            return diskFilesToDelete.Where(path => !path.StartsWith(KrcRoot, StringComparison.InvariantCultureIgnoreCase) && !path.StartsWith(ConfigRoot, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Maps a package path to its place on the controller: the provider picks the directory
        /// from the path and KrcDirectory, and the file name is kept, e.g. ...\UserFiles\a.dat
        /// becomes that directory plus a.dat.
        /// </summary>
        private string GetKrcFilePath(string path)
        {
            string directory = this.userFilesOperationContext.UserFileTargetProvider.GetTargetDirectoryForUserFiles(path, this.userFilesHandlingDataContext.KrcDirectory);
            string fileName = System.IO.Path.GetFileName(path);
            string krcFilePath = System.IO.Path.Combine(directory, fileName);
            return krcFilePath;
        }
    }
}
