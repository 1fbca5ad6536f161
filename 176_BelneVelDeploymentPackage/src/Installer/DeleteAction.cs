/*
 * Removes one file or directory at ElementPath and keeps a copy for rollback. Initialize sets
 * Modification to Delete, or to Unchanged when the element is missing or matched by the exclude
 * filter. Under a UserFilesHandlingAction it also marks matching sibling actions Unchanged.
 * Execute copies the element to a random name in the session's backup folder and then deletes it;
 * Compensate copies that backup back. The private backupName field is the only state passed from
 * Execute to Compensate.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    using System;
    using System.IO;
    using CoreUtil.ExceptionHandling;
    using Contracts.Deployment;
    using Logging;
    using DeploymentPackage.OptionPackage.Actions;

    public class DeleteAction : InstallPackageElementAction
    {
        #region private

        /// <summary>
        /// Stays null until Backup has chosen a name; while it is null or empty, Compensate does
        /// nothing.
        /// </summary>
        private string backupName;

        #endregion

        #region ctor

        /// <summary>
        /// Uses sequence 1000 when no sequence is given.
        /// </summary>
        public DeleteAction(PackageElementInfo elementInfo)
            : this(elementInfo, 1000)
        {
        }

        /// <summary>
        /// Passes InstallSequence.FileDelete as the action name and sets Modification to Delete
        /// until Initialize reclassifies it.
        /// </summary>
        public DeleteAction(PackageElementInfo elementInfo, int sequence)
            : base(elementInfo, InstallSequence.FileDelete.ToString(), sequence)
        {
            ElementPath = Args;
            FilePath = ElementPath;
            Modification = ModificationType.Delete;
        }
        #endregion

        #region virtual methods

        public override void Compensate()
        {
            if (!string.IsNullOrEmpty(backupName))
            {
                // Copy failures during rollback are not caught here and reach the caller.
                ElementCopy(backupName, ElementPath);
                Log(LoggingCategory.Info, "[{0}]\tAction Compensating of {1}.", 21, Name, ElementPath);
            }
        }

        public override void Execute(IInstallationSession environment)
        {
            Log(LoggingCategory.Info, "[{0}]\tAction Executing of {1}.", null, Name, ElementPath);

            if (ElementExists(ElementPath))
            {
                Backup(environment);
                // delete only if element (file or directory) exists
                try
                {
                    // Backup has already run at this point, so a failed delete still leaves a
                    // backup for Compensate. Only IOException is translated into an
                    // InstallerException.
                    ElementDelete(ElementPath);
                }
                catch (IOException ex)
                {
                    MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.Action, ErrorCode.FileElementDeleteAction, ElementPath);
                    Log(LoggingCategory.Error, errorInfo.Message);
                    var exception = new InstallerException(errorInfo, ElementInfo.Manifest, ex);
                    throw exception;
                }
            }
            else
            {
                Log(LoggingCategory.Warning, "[{0}]\tCannot execute of {1}. File does not exist!", 22, Name, ElementPath);
            }
        }

        public override void Initialize(IInstallationSession environment)
        {
            Modification = ModificationType.Delete;

            if (!ElementExists(ElementPath))
            {
                Modification = ModificationType.Unchanged;
                WriteWarningToAllLogs("[{0}]\tAction ignore: '{1}'. the element does not exist!", 15, Name, ToString());
            }

            // check if delete action is valid
            if (Modification != ModificationType.Unchanged && Parent is UserFilesHandlingAction && Parent.Parent != null)
            {
                // The check runs only for a parent UserFilesHandlingAction that has a parent of
                // its own; matching is by ElementPath among the grandparent's children.
                if (ElementExistsInList(ElementPath, Parent.Parent.Children))
                {
                    // update within one option 
                    foreach (InstallAction element in GetElementsFromList(ElementPath, Parent.Parent.Children))
                    {
                        // The assignment applies to each matched action from that list; this
                        // action's own Modification is not changed here.
                        element.Modification = ModificationType.Unchanged;
                        WriteWarningToAllLogs("[{0}]\tAction ignore: {1} because it already exists in the option.",
                            15, Name, ToString());
                    }
                }
            }

            if (Modification != ModificationType.Unchanged && environment.ExcludeFilter != null)
            {
                // Evaluated on the lower-cased FilePath, as in CopyAction.
                if (environment.ExcludeFilter.Evaluate(FilePath.ToLowerInvariant()))
                {
                    Modification = ModificationType.Unchanged;
                    WriteWarningToAllLogs("[{0}]\tRefuse Action: {1} because of filter rule!.", 15, Name, ToString());
                }
            }
        }
        #endregion
        #region methods

        /// <summary>
        /// saves the element to be deleted in the temporary backup folder.
        /// </summary>
        /// <param name="environment">the environment</param>
        private void Backup(IInstallationSession environment)
        {
            try
            {
                if (!ElementExists(ElementPath))
                {
                    // no file existing
                    return;
                }

                // Unlike CopyAction's backup, the random name keeps its own extension rather than
                // the element's.
                backupName = Path.Combine(environment.BackupPath, Path.GetRandomFileName());
                Log(LoggingCategory.Info, "[{0}]\tCreating Backup for {1} at {2}", null, Name, ElementPath, backupName);
                
                ElementCopy(ElementPath, backupName);
            }
            catch (Exception ex)
            {
                MessageInfo errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.Action, ErrorCode.FileElementBackup, ElementPath);
                Log(LoggingCategory.Error, errorInfo.Message);
                var installerException = new InstallerException(errorInfo, ElementInfo.Manifest, ex);
                throw installerException;
            }
        }
        #endregion
    }
}
