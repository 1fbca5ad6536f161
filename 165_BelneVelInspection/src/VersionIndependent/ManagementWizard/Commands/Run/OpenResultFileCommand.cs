namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Run
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using JetBrains.Annotations;
    using BelneVel.Controls.MessageBox;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.Properties;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>Command for opening the inspection result file.</summary>
    public class OpenResultFileCommand : ParameterlessCommandBase
    {
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IInspectionLogger inspectionLogger;
        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;
        private readonly Lazy<IInspectionPlanRunViewModel> runViewModelLazy;

        /// <summary>Initializes a new instance of the <see cref="OpenResultFileCommand"/> class.</summary>
        /// <param name="runViewModelLazy">The run view model.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="landaliaMessageBoxLauncher">
        /// The object used to launch message boxes with Landalia layout.
        /// </param>
        /// <param name="inspectionLogger">A logger writing into the special Inspection log file.</param>
        public OpenResultFileCommand(
            [NotNull] Lazy<IInspectionPlanRunViewModel> runViewModelLazy,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
            IInspectionLogger inspectionLogger)
        {
            if (runViewModelLazy == null)
            {
                throw new ArgumentNullException("runViewModelLazy");
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            if (landaliaMessageBoxLauncher == null)
            {
                throw new ArgumentNullException("landaliaMessageBoxLauncher");
            }

            this.runViewModelLazy = runViewModelLazy;
            this.fileSystemAccess = fileSystemAccess;
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher;
            // The logger is optional and may be null; it is used only with a null check.
            this.inspectionLogger = inspectionLogger;
        }

        /// <summary>
        /// Verifies if the command can be executed.
        /// </summary>
        /// <returns>True, if command execution is possible, false if not.</returns>
        public override bool CanExecute()
        {
            var runViewModel = this.runViewModelLazy.Value;
            return runViewModel != null && runViewModel.InspectionPlan != null;
        }

        /// <summary>
        /// The actual implementation of the command's functionality. In here the actual command gets executed.
        /// </summary>
        public override void Execute()
        {
            // A plan with identifier X has its report at "X_Result.html" in the plans directory.
            const string Format = "{0}_Result.html";
            var runViewModel = this.runViewModelLazy.Value;
            // This assumes CanExecute held, so InspectionPlan is not null. The inner plan is not
            // checked.
            var path = Path.Combine(Constants.InspectionPlansDirectoryPath, Format.FormatInvariant(runViewModel.InspectionPlan.InspectionPlan.Identifier));
            // A missing report is shown to the user and logged, instead of letting Process.Start
            // throw.
            if (!this.fileSystemAccess.FileExists(path))
            {
                var message = Resources.ResultFileDoesNotExist.FormatInvariant(path);
                this.landaliaMessageBoxLauncher.Show(
                    message,
                    Resources.ResultFileDoesNotExistCaption,
                    BelneVel.Controls.MessageBox.LandaliaMessageBoxMessageType.Warning,
                    BelneVel.Controls.MessageBox.LandaliaMessageBoxButton.OK);
                this.inspectionLogger?.WriteWarning(
                    "Inspection result file '{0}' does not exist, therefore it could not be opened.".FormatInvariant(path));
                return;
            }

            // The file opens with whatever application the shell associates with .html files.
            // Errors from the launch are not caught.
            Process.Start(path);
        }
    }
}
