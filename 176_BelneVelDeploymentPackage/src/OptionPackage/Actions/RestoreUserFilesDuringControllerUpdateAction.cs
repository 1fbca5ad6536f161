/*
 * Restores an option's backed-up user files into the tech directory during a controller update and
 * can remove them again. Execute clears the shared list, copies the option's backup folder when
 * the option allows restoring and the folder exists, and records the expected target paths.
 * Compensate deletes every recorded path, logging failures and moving on. Initialize marks the
 * step as RestoreUserFiles.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class RestoreUserFilesDuringControllerUpdateAction : InstallAction
    {
        private readonly RestoreUserFilesDataContext dataContext;
        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// The element is typed Option, uses the option identifier as its action text and is
        /// ordered by InstallSequence.UserFilesHandling.
        /// </summary>
        internal RestoreUserFilesDuringControllerUpdateAction(RestoreUserFilesDataContext dataContext, IFileSystemAccess fileSystemAccess)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = dataContext.OptionDescription.Identifier, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserFilesHandling), dataContext.OptionDescription.Identifier, (int)InstallSequence.UserFilesHandling)
        {
            this.dataContext = dataContext;
            this.fileSystemAccess = fileSystemAccess;
        }

        public override void Compensate()
        {
            this.WriteCompensating(this);

            foreach (var filePath in this.dataContext.CopiedFileList)
            {
                // Each deletion is tried on its own, so one failing file does not stop the rest.
                try
                {
                    this.fileSystemAccess.DeleteFile(filePath, true);
                }
                catch (Exception ex)
                {
                    WriteError("Could not delete '{0}': {1}", 0, filePath, ex.Message);
                }
            }
        }

        public override void Execute(IInstallationSession session)
        {
            WriteExecuting(this);

            // Clearing first means a second Execute on the same context keeps no paths from an
            // earlier run, which Compensate would otherwise delete.
            if (this.dataContext.CopiedFileList.Any())
            {
                // clear the list since we do not need the old data.
                this.dataContext.CopiedFileList.Clear();
            }

            // check if we should restore user files for the current option
            if (!OptionPropertiesRoot.GetRestoreUserFilesAfterKssUpdate(this.dataContext.OptionDescription))
            {
                return;
            }

            var optionIdentifier = this.dataContext.OptionDescription.Identifier;

            if (string.IsNullOrEmpty(optionIdentifier))
            {
                return;
            }

            var optionUserfilesBackupDirectory = @"C:\KRC_OLDINST\TP\" + optionIdentifier;

            if (!this.fileSystemAccess.DirectoryExists(optionUserfilesBackupDirectory))
            {
                return;
            }

            var optionUserfilesDirectory = Path.Combine(this.dataContext.KrcTechDirectory, optionIdentifier);
            this.WriteInfoToAllLogs("Trying to copy backup userfiles from {0} to {1}", optionUserfilesBackupDirectory, optionUserfilesDirectory);

            // Each backup path is lower-cased and the lower-cased backup root is replaced by the
            // target root. For example, with KrcTechDirectory D:\Tech,
            // C:\KRC_OLDINST\TP\Opt\Sub\A.TXT becomes D:\Tech\Opt\sub\a.txt, so recorded paths are
            // lower-case below the root.
            var newPaths = this.fileSystemAccess.GetFiles(optionUserfilesBackupDirectory, "*.*", SearchOption.AllDirectories)
                               .Select(
                                f => f.ToLowerInvariant()
                                    .Replace(optionUserfilesBackupDirectory.ToLowerInvariant(), optionUserfilesDirectory));

            // The list is filled before the copy runs, whatever TryCopyDirectory then returns.
            this.dataContext.CopiedFileList.AddRange(newPaths);
            this.fileSystemAccess.TryCopyDirectory(optionUserfilesBackupDirectory, optionUserfilesDirectory);
        }

        public override void Initialize(IInstallationSession environment)
        {
            Modification = ModificationType.RestoreUserFiles;
        }
    }
}
