/*
 * Loads runner parameters from a stored configuration section into the batch execution view model,
 * and saves the view model back to that section. Loading reads the section and passes it, with
 * file system access, to the batch run preparer, which fills the view model. Saving first has the
 * preparer map the view model into new runner parameters. Any field whose view model property
 * reports validation errors is then replaced by the previously saved value or a default, and the
 * result is written back. The three dependencies are set once in the constructor and shared by
 * both operations.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.IO;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard
{
    /// <summary>
    /// Class to read/write configuration for batch inspection.
    /// </summary>
    public class BatchExecutionConfigurationReaderWriter : IBatchExecutionConfigurationReaderWriter
    {
        private readonly IBatchRunPreparer batchRunPreparer;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly ISyritiaConfigurationService configurationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutionConfigurationReaderWriter"/> class.
        /// </summary>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="batchRunPreparer">The batch run preparer.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        public BatchExecutionConfigurationReaderWriter(
            [NotNull] ISyritiaConfigurationService configurationService,
            [NotNull] IBatchRunPreparer batchRunPreparer,
            [NotNull] IFileSystemAccess fileSystemAccess)
        {
            // Null checks at construction let the load and save methods use the dependencies
            // without further checks.
            this.configurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
            this.batchRunPreparer = batchRunPreparer ?? throw new ArgumentNullException(nameof(batchRunPreparer));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
        }

        /// <inheritdoc />
        public void LoadBatchExecutionConfigurationValues(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel)
        {
            // The type pattern means that a missing section, or one of another type, leaves the
            // view model exactly as it was; no values are reset.
            if (configurationService.ReadConfiguration(RunnerParameters.SectionName) is RunnerParameters runnerParametersFromRegistry)
            {
                batchRunPreparer.MapConfigurationViewModel(batchExecutionConfigurationViewModel, runnerParametersFromRegistry, fileSystemAccess);
            }
        }

        /// <inheritdoc />
        public void SaveBatchExecutionConfigurationValues(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel)
        {
            var optionPackagesPath = TheApplication.OptionPackagesPath;
            // The mapped parameters start out as the raw user input, including any invalid values,
            // and are corrected afterwards.
            var runnerParameters = batchRunPreparer.MapRunnerParameters(batchExecutionConfigurationViewModel, optionPackagesPath);

            // When nothing is saved, a fresh RunnerParameters supplies the fallbacks. Null folder
            // paths on it then fall through to the constant defaults.
            var savedRunnerParameters = configurationService.ReadConfiguration(RunnerParameters.SectionName) as RunnerParameters ?? new RunnerParameters();

            // Correction must happen before the write so that fields with validation errors are
            // never stored as entered.
            OverwriteInvalidUserInputWithSavedOrDefaultValues(batchExecutionConfigurationViewModel, runnerParameters, savedRunnerParameters);

            configurationService.WriteConfiguration(RunnerParameters.SectionName, runnerParameters);
        }

        private static void OverwriteInvalidUserInputWithSavedOrDefaultValues(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel, RunnerParameters runnerParameters, RunnerParameters configurationSection)
        {
            // The explicit cast requires the view model to implement INotifyDataErrorInfo,
            // otherwise it throws. When HasErrors is false, no per-property lookups run.
            if (((INotifyDataErrorInfo)batchExecutionConfigurationViewModel).HasErrors)
            {
                HandleReportErrors(batchExecutionConfigurationViewModel, runnerParameters, configurationSection);
                HandleProjectFolderErrors(batchExecutionConfigurationViewModel, runnerParameters, configurationSection);

                // GetErrors may return null; the null-conditional together with the comparison to
                // true treats null and empty alike as no errors. An error on MaxDurationPerStep
                // restores the saved MaxExecutionDuration, with no further default.
                var executionDurationErrors = ((INotifyDataErrorInfo)batchExecutionConfigurationViewModel).GetErrors(nameof(batchExecutionConfigurationViewModel.MaxDurationPerStep))?.Cast<object>().ToArray();
                if (executionDurationErrors?.Any() == true)
                {
                    runnerParameters.MaxExecutionDuration = configurationSection.MaxExecutionDuration;
                }
            }
        }

        private static void HandleProjectFolderErrors(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel, RunnerParameters runnerParameters, RunnerParameters configurationSection)
        {
            var projectFolderPathErrors = ((INotifyDataErrorInfo)batchExecutionConfigurationViewModel).GetErrors(nameof(batchExecutionConfigurationViewModel.ProjectFolder))?.Cast<object>().ToArray();
            if (projectFolderPathErrors?.Any() == true)
            {
                // For example, with an error on ProjectFolder and a saved path of null, the
                // default project folder constant is stored; with a saved path, that path is kept
                // instead.
                runnerParameters.ProjectFolderPath = configurationSection.ProjectFolderPath ?? Constants.DefaultProjectFolderDirectoryPath;
            }
        }

        private static void HandleReportErrors(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel, RunnerParameters runnerParameters, RunnerParameters configurationSection)
        {
            var reportFolderPathErrors = ((INotifyDataErrorInfo)batchExecutionConfigurationViewModel).GetErrors(nameof(batchExecutionConfigurationViewModel.ReportFolder))?.Cast<object>().ToArray();
            if (reportFolderPathErrors?.Any() == true)
            {
                // Same rule as for the project folder: an error on ReportFolder restores the saved
                // report path, or the default report folder constant when none was saved.
                runnerParameters.ReportFolderPath = configurationSection.ReportFolderPath ?? Constants.DefaultReportFolderDirectoryPath;
            }
        }
    }
}
