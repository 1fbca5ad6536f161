/*
 * Records a history of an option's user files through the user-files history manager at the
 * UserFilesHandling stage, and asks the same manager to undo that history on rollback. Initialize
 * marks the step as a no-op when the file list is empty. Execute saves the list under the option
 * identifier and normalized minimum version, tagged as added or deleted.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.Contracts.Deployment;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class BackupUserFilesAction : InstallAction
    {
        #region Constants and Fields

        private readonly IList<HistoryFileDescription> filesToWriteHistory;

        private readonly InstallationAction installationAction;

        private readonly IOptionDescription optionDescription;

        private readonly IUserFilesHistoryManager userFilesHistoryManager;

        /// <summary>
        /// The identifier serves as manifest action and as step target; the base receives the
        /// UserFilesHandling sequence name and numeric order.
        /// </summary>
        internal BackupUserFilesAction(IList<HistoryFileDescription> filesToWriteHistory, InstallationAction installationAction, IOptionDescription optionDescription, IUserFilesHistoryManager userFilesHistoryManager)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionDescription.Identifier, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserFilesHandling), optionDescription.Identifier, (int)InstallSequence.UserFilesHandling)
        {
            this.filesToWriteHistory = filesToWriteHistory;
            this.installationAction = installationAction;
            this.optionDescription = optionDescription;
            this.userFilesHistoryManager = userFilesHistoryManager;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Execute the roll back operation for a transaction step
        /// </summary>
        public override void Compensate()
        {
            this.WriteCompensating(this);

            // Must match the type chosen in Execute so the manager compensates the same history:
            // only Installation counts as added, while Uninstallation and Update both count as
            // deleted.
            var historyType = this.installationAction == InstallationAction.Installation
                ? UserFilesHistoryType.UserFileAdded
                : UserFilesHistoryType.UserFileDeleted;

            this.userFilesHistoryManager.Compensate(this.optionDescription.Identifier, historyType);
        }

        /// <summary>
        ///     Execute the transaction step and may return a rollback operation
        /// </summary>
        public override void Execute(IInstallationSession session)
        {
            this.WriteExecuting(this);

            var historyType = this.installationAction == InstallationAction.Installation
                ? UserFilesHistoryType.UserFileAdded
                : UserFilesHistoryType.UserFileDeleted;

            // The version reaches the manager as the string of the normalized minimum version.
            this.userFilesHistoryManager.SaveHistory(
                this.optionDescription.Identifier,
                this.filesToWriteHistory,
                this.optionDescription.MinVersion.NormalizeVersion().ToString(),
                historyType);
        }

        public override void Initialize(IInstallationSession environment)
        {
            // Setting Modification to None is the only effect of an empty list here; Execute does
            // not check the list again and still calls SaveHistory if run.
            if (!this.filesToWriteHistory.Any())
            {
                this.WriteInfoToAllLogs("[{0}]\tNo user files - nothing to do", this.Name);
                this.Modification = ModificationType.None;
                return;
            }

            this.Modification = ModificationType.UserFiles;
        }

        #endregion
    }
}
