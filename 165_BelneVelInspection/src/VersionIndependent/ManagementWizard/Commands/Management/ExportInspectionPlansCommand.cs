/*
 * Exports the selected inspection plans, either one plan to a chosen file or several plans into a
 * chosen folder. CanExecute requires at least one selected plan and no selected plan with unsaved
 * changes. Execute branches on the number of selected plans. One plan goes through a save-file
 * dialog prefilled with the exporter's default name. Several plans go through a folder browser, a
 * check for files already in that folder and a three-button question about them. The exporter does
 * the file work and returns error texts, which are shown in a message box, while success is
 * reported through MessageLogger. Any exception inside Execute is logged and shown as a generic
 * export error instead of escaping.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Management
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.Controls.MessageBox;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.Properties;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
    using BelneVel.Inspection.VersionIndependent.Contracts.Views;
    using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    public class ExportInspectionPlansCommand : ParameterlessCommandBase
    {
        /// <summary>
        /// The folder dialog and the save dialog are injected once and reused on every execution,
        /// so their properties must be set again on each run.
        /// </summary>
        private readonly IFolderBrowserDialog folderBrowserDialog;

        private readonly Lazy<IManagementViewModel> managementViewModelLazy;

        private readonly IExporter exporter;

        private readonly IInspectionLogger inspectionLogger;

        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;

        private readonly ISaveFileDialog saveFileDialog;

        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException before
        /// any field is assigned.
        /// </summary>
        public ExportInspectionPlansCommand(
            [NotNull] Lazy<IManagementViewModel> managementViewModelLazy,
            [NotNull] IExporter exporter,
            [NotNull] ISaveFileDialog saveFileDialog,
            [NotNull] IFolderBrowserDialog folderBrowserDialog,
            [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
            [NotNull] IInspectionLogger inspectionLogger)
        {
            if (managementViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(managementViewModelLazy));
            }

            if (exporter == null)
            {
                throw new ArgumentNullException(nameof(exporter));
            }

            if (saveFileDialog == null)
            {
                throw new ArgumentNullException(nameof(saveFileDialog));
            }

            if (folderBrowserDialog == null)
            {
                throw new ArgumentNullException(nameof(folderBrowserDialog));
            }

            if (landaliaMessageBoxLauncher == null)
            {
                throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            this.managementViewModelLazy = managementViewModelLazy;
            this.exporter = exporter;
            this.saveFileDialog = saveFileDialog;
            this.folderBrowserDialog = folderBrowserDialog;
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher;
            this.inspectionLogger = inspectionLogger;
        }

        public override bool CanExecute()
        {
            var viewModel = this.managementViewModelLazy.Value;
            if (viewModel == null)
            {
                return false;
            }

            // A missing wizard view model or a null selection disables the command, so that
            // Execute can read both without further checks.
            if (viewModel.WizardViewModel == null
                || viewModel.SelectedInspectionPlanAdapters == null)
            {
                return false;
            }

            // The selection is materialized once, so that Any and All test the same snapshot.
            var selectedInspectionPlans = viewModel.SelectedInspectionPlanAdapters.ToList();
            // A plan marked dirty blocks the export, because the export works from the plan as
            // stored in the plans folder and not from the unsaved edits.
            return selectedInspectionPlans.Any()
                   && selectedInspectionPlans.All(x => !x.IsDirty);
        }

        public override void Execute()
        {
            try
            {
                var viewModel = this.managementViewModelLazy.Value;

                var selectedInspectionPlanAdapters = viewModel.SelectedInspectionPlanAdapters
                    .ToList();

                var inspectionPlansFolder = viewModel.WizardViewModel.InspectionPlansFolder;

                // When nothing is selected, neither branch runs and the command does nothing.
                if (selectedInspectionPlanAdapters.Count() == 1)
                {
                    this.ExportSinglePlan(
                        selectedInspectionPlanAdapters.First(),
                        inspectionPlansFolder);
                }
                else if (selectedInspectionPlanAdapters.Count() > 1)
                {
                    this.ExportMultiplePlans(
                        selectedInspectionPlanAdapters,
                        inspectionPlansFolder);
                }
            }
            catch (Exception exception)
            {
                // This catch also covers the ArgumentOutOfRangeException thrown for an unexpected
                // answer in ExportMultiplePlans, which is reported as a normal export error.
                this.inspectionLogger.WriteError(
                    exception,
                    Resources.ExportInspectionPlanErrorTitle);

                this.landaliaMessageBoxLauncher.Show(
                    Resources.ExportInspectionPlanErrorMessage,
                    Resources.ExportInspectionPlanErrorTitle,
                    LandaliaMessageBoxMessageType.Error);
            }
        }

        /// <summary>
        /// Picks singular or plural resource texts by the number of names. It fills the folder into
        /// the first placeholder, and into the second it puts two line breaks followed by the names
        /// one per line. The decision question follows after two more line breaks. For example, the
        /// names A and B produce the plural message with the folder, a blank line, then A and B on
        /// separate lines.
        /// </summary>
        private static string GetAlreadyExistingFilePlansMessage(
            IList<string> alreadyExistingFileNames,
            string exportDestinationFolder)
        {
            var exportPlansExistsMessage = alreadyExistingFileNames.Count == 1
                                                       ? Resources
                                                             .ExportInspectionPlansNotUniqueFileNameMessage
                                                       : Resources
                                                             .ExportInspectionPlansNotUniqueFileNamesMessage;

            var exportDecisionQuestion = alreadyExistingFileNames.Count == 1
                                                 ? Resources
                                                       .ExportInspectionPlansNotUniqueFileNameDecisionQuestion
                                                 : Resources
                                                       .ExportInspectionPlansNotUniqueFileNamesDecisionQuestion;

            var exportPlansExistsWithOverwriteMessage =
                exportPlansExistsMessage.FormatInvariant(
                    exportDestinationFolder,
                    "{0}{0}{1}".FormatInvariant(Environment.NewLine, string.Join(Environment.NewLine, alreadyExistingFileNames)));

            var completeMessage =
                "{0}{1}{1}{2}".FormatInvariant(
                    exportPlansExistsWithOverwriteMessage,
                    Environment.NewLine,
                    exportDecisionQuestion);

            return completeMessage;
        }

        private void ExportSinglePlan(InspectionPlanAdapter inspectionPlanAdapter, string inspectionPlansFolder)
        {
            // The dialog is shared across runs, so it is reset before the filter, default file
            // name and title for this plan are set.
            this.saveFileDialog.Reset();
            this.saveFileDialog.Filter = Resources.InspectionPlanFilter;

            var defaultExportFileName = this.exporter.GetDefaultInspectionPlanExportFileName(inspectionPlanAdapter.Name);
            this.saveFileDialog.FileName = defaultExportFileName;
            this.saveFileDialog.Title =
                Resources.ExportInspectionPlanSaveAsTitle.FormatInvariant(inspectionPlanAdapter.Name);

            var result = this.saveFileDialog.ShowDialog();
            // Any result other than true, including the dialog being closed, counts as a cancel
            // and is only logged.
            if (result != true)
            {
                this.inspectionLogger.WriteInfo(
                    "Export of file '{0}' canceled by user."
                        .FormatInvariant(defaultExportFileName));

                return;
            }

            var destinationFilePath = this.saveFileDialog.FileName;
            // The exporter returns error text rather than throwing, and a null or empty string
            // means the export succeeded.
            var errorMessage = this.exporter.ExportInspectionPlan(inspectionPlanAdapter.InspectionPlan, inspectionPlansFolder, destinationFilePath, false);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                this.landaliaMessageBoxLauncher.Show(
                    errorMessage,
                    Resources.InspectionPlanExportErrorTitle,
                    LandaliaMessageBoxMessageType.Error);
                return;
            }

            MessageLogger.WriteInfo(
                "General",
                "InspectionPlanExportSuccessMessage",
                null,
                destinationFilePath);
        }

        private void ExportMultiplePlans(IList<InspectionPlanAdapter> inspectionPlanAdapters, string inspectionPlansFolder)
        {
            // Any result other than OK from the folder browser counts as a cancel.
            this.folderBrowserDialog.Description = Resources.ExportInspectionPlanFolderBrowserDescription;
            var result = this.folderBrowserDialog.ShowDialog();

            if (result != System.Windows.Forms.DialogResult.OK)
            {
                this.inspectionLogger.WriteInfo("Export canceled by user.");
                return;
            }

            var destinationFolderPath = this.folderBrowserDialog.SelectedPath;

            // An OK result with an empty path is still treated as nowhere to export, and this is
            // only logged.
            if (string.IsNullOrEmpty(destinationFolderPath))
            {
                this.inspectionLogger.WriteInfo("Export not possible. No destination folder is specified.");
                return;
            }

            // The destination is created before the conflict check and the export, both of which
            // read from it.
            this.exporter.CreateDirectoryIfNotExists(destinationFolderPath);

            var inspectionPlanNames =
                inspectionPlanAdapters.Select(
                    inspectionPlanAdapter => inspectionPlanAdapter.Name).ToList();

            // The check is driven by plan names. The names it returns are listed to the user in
            // the conflict question.
            var conflictingFileNames = this.exporter.GetExistingFiles(
                inspectionPlanNames,
                destinationFolderPath).ToList();

            // Overwriting is the default, so with no conflicts the question is skipped and the
            // export runs with overwrite on.
            var overwriteExistingFiles = true;

            if (conflictingFileNames.Any())
            {
                var messageBoxResult = this.ShowRenameFileDialog(conflictingFileNames, destinationFolderPath);

                // OK and Yes keep overwriting on and No turns it off. Cancel or Undefined stops
                // the export after logging. Any other value throws and reaches Execute's catch.
                switch (messageBoxResult)
                {
                    case LandaliaMessageBoxResult.OK:
                        {
                            break;
                        }

                    case LandaliaMessageBoxResult.Yes:
                        {
                            break;
                        }

                    case LandaliaMessageBoxResult.No:
                        {
                            overwriteExistingFiles = false;
                            break;
                        }

                    case LandaliaMessageBoxResult.Cancel:
                    case LandaliaMessageBoxResult.Undefined:
                        {
                            this.inspectionLogger.WriteInfo("Export canceled by user because of already existing filenames.");

                            return;
                        }

                    default:
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                }
            }

            // The adapters are unwrapped to their plan models, because the exporter works on
            // models, and the adapter order is kept.
            var inspectionPlans = inspectionPlanAdapters.Select(ipa => ipa.InspectionPlan).ToList();
            var errors =
                this.exporter.ExportInspectionPlans(
                        inspectionPlans,
                        inspectionPlansFolder,
                        destinationFolderPath,
                        overwriteExistingFiles)
                    .ToList();

            // All error texts are joined one per line into a single message box. The success
            // message is logged only when the list is empty.
            if (errors.Any())
            {
                this.landaliaMessageBoxLauncher.Show(
                    string.Join(Environment.NewLine, errors),
                    Resources.InspectionPlansExportErrorTitle,
                    LandaliaMessageBoxMessageType.Error);
                return;
            }

            MessageLogger.WriteInfo(
                "General",
                "InspectionPlansExportSuccessMessage",
                null,
                destinationFolderPath);
        }

        /// <summary>
        /// Shows a question box whose three buttons carry the new-name, overwrite and cancel texts
        /// in that order. It returns the launcher's result unchanged for the switch in
        /// ExportMultiplePlans.
        /// </summary>
        private LandaliaMessageBoxResult ShowRenameFileDialog(IList<string> alreadyExistingFileNames, string exportDestinationFolder)
        {
            var alreadyExistingFilePlansMessage = GetAlreadyExistingFilePlansMessage(
                alreadyExistingFileNames,
                exportDestinationFolder);

            var alreadyExistingFilePlansTitle = Resources.ExportInspectionPlansNotUniqueFileNameTitle;

            var messageBoxResult = this.landaliaMessageBoxLauncher.Show(
                alreadyExistingFilePlansMessage,
                alreadyExistingFilePlansTitle,
                LandaliaMessageBoxMessageType.Question,
                Resources.NewNameText,
                Resources.OverwriteText,
                Resources.CancelButtonText);
            return messageBoxResult;
        }
    }
}
