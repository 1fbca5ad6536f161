namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Commands
{
    using System;

    using JetBrains.Annotations;

    using BelneVel.Controls.MessageBox;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.Properties;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// The command to open the inspection result file.
    /// </summary>
    public class OpenBatchExecutionResultFileCommand : ParameterlessCommandBase
    {
        /// <summary>
        /// The batch configuration view model.
        /// </summary>
        private readonly Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy;

        /// <summary>
        /// The batch execution run view model.
        /// </summary>
        private readonly Lazy<IBatchExecutionRunViewModel> batchExecutionRunViewModelLazy;

        /// <summary>
        /// The file system access.
        /// </summary>
        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// The inspection logger.
        /// </summary>
        private readonly IInspectionLogger inspectionLogger;

        /// <summary>
        /// The message box launcher.
        /// </summary>
        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenBatchExecutionResultFileCommand"/> class.
        /// </summary>
        /// <param name="batchExecutionConfigurationViewModelLazy"> The batch configuration view model. </param>
        /// <param name="batchExecutionRunViewModelLazy"> The batch execution run view model. </param>
        /// <param name="fileSystemAccess"> The file system access. </param>
        /// <param name="landaliaMessageBoxLauncher"> The message box launcher. </param>
        /// <param name="inspectionLogger"> The inspection logger. </param>
        public OpenBatchExecutionResultFileCommand(
            [NotNull] Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy,
            [NotNull] Lazy<IBatchExecutionRunViewModel> batchExecutionRunViewModelLazy,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
            [NotNull] IInspectionLogger inspectionLogger)
        {
            if (batchExecutionConfigurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(batchExecutionConfigurationViewModelLazy));
            }
            if (batchExecutionRunViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(batchExecutionRunViewModelLazy));
            }
            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException(nameof(fileSystemAccess));
            }
            if (landaliaMessageBoxLauncher == null)
            {
                throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
            }
            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }
            this.batchExecutionConfigurationViewModelLazy = batchExecutionConfigurationViewModelLazy;
            this.batchExecutionRunViewModelLazy = batchExecutionRunViewModelLazy;
            this.fileSystemAccess = fileSystemAccess;
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher;
            this.inspectionLogger = inspectionLogger;
        }

        /// <summary>
        /// This method determines whether the command can execute.
        /// </summary>
        /// <returns> True if the form can execute. </returns>
        public override bool CanExecute()
        {
            // Reading Value creates the view model on first use; either one may still be null,
            // which disables the command.
            var batchExecutionConfigurationViewModel = this.batchExecutionConfigurationViewModelLazy.Value;
            var batchExecutionRunViewModel = this.batchExecutionRunViewModelLazy.Value;
            if (batchExecutionConfigurationViewModel == null || batchExecutionRunViewModel == null)
            {
                return false;
            }
            // Opening is blocked while a run is in progress, even if a result path is already
            // known.
            if (batchExecutionRunViewModel.IsRunning)
            {
                return false;
            }
            // A known result path enables the command at once, whether or not the file is on disk;
            // Execute checks that and warns if it is missing.
            if (!string.IsNullOrWhiteSpace(batchExecutionRunViewModel.InspectionResultFilePath))
            {
                return true;
            }

            // With no result file, the command falls back to the report folder and is enabled only
            // if that folder exists.
            return !string.IsNullOrEmpty(batchExecutionConfigurationViewModel.ReportFolder)
                && this.fileSystemAccess.DirectoryExists(batchExecutionConfigurationViewModel.ReportFolder);
        }

        /// <summary>
        /// The execute method.
        /// </summary>
        public override void Execute()
        {
            var batchExecutionConfigurationViewModel = this.batchExecutionConfigurationViewModelLazy.Value;
            var batchExecutionRunViewModel = this.batchExecutionRunViewModelLazy.Value;
            if (batchExecutionConfigurationViewModel == null || batchExecutionRunViewModel == null)
            {
                return;
            }

            // This branch matches CanExecute: with no result path the report folder is opened in
            // the shell's default handler, not a file.
            if (string.IsNullOrWhiteSpace(batchExecutionRunViewModel.InspectionResultFilePath))
            {
                // The folder is not checked again here, so if it is removed after CanExecute,
                // Process.Start throws.
                System.Diagnostics.Process.Start(batchExecutionConfigurationViewModel.ReportFolder);
            }
            else
            {
                this.HandleOpenBatchReport(batchExecutionRunViewModel);
            }
        }

        /// <summary>
        /// Handle to open the batch configuration report.
        /// </summary>
        /// <param name="batchExecutionRunViewModel"> The batch run vie model. </param>
        private void HandleOpenBatchReport(IBatchExecutionRunViewModel batchExecutionRunViewModel)
        {
            // The file may have been deleted after the run, so it is checked before opening; a
            // missing file gives a user warning and a log entry instead of an exception.
            if (this.fileSystemAccess.FileExists(batchExecutionRunViewModel.InspectionResultFilePath))
            {
                System.Diagnostics.Process.Start(batchExecutionRunViewModel.InspectionResultFilePath);
            }
            else
            {
                this.landaliaMessageBoxLauncher.Show(
                    Resources.ResultFileDoesNotExist.FormatInvariant(batchExecutionRunViewModel.InspectionResultFilePath),
                    Resources.ResultFileDoesNotExistCaption,
                    LandaliaMessageBoxMessageType.Warning,
                    LandaliaMessageBoxButton.OK);
                // The log line repeats the path so a failure seen by the user can also be traced
                // in the log.
                this.inspectionLogger.WriteWarning("Inspection result file '{0}' does not exist, therefore it could not be opened.".FormatInvariant(batchExecutionRunViewModel.InspectionResultFilePath));
            }
        }
    }
}
