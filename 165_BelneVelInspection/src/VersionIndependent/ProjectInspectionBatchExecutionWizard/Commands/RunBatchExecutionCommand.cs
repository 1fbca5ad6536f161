using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Commands
{
	/// <summary>
	/// This class executes the inspection batch.
	/// </summary>
	public class RunBatchExecutionCommand : ParameterlessCommandBase
	{
		/// <summary>
		/// Configuration of the batch inspection execution.
		/// </summary>
		private readonly Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy;

		/// <summary>
		/// Execution data to display the progress.
		/// </summary>
		private readonly Lazy<IBatchExecutionRunViewModel> batchExecutionRunViewModelLazy;

		/// <summary>
		/// Assigned from a constructor argument that throws on null, so the null check in
		/// CanExecute never fails once construction succeeds.
		/// </summary>
		private readonly IBatchExecutorProgressReporter batchExecutorProgressReporter;
		private readonly IBatchRunPreparer batchRunPreparer;
		private readonly IInspectionLogger inspectionLogger;
		private readonly IBatchInspectionRunnerExecutor batchInspectionRunnerExecutor;

		/// <summary>
		/// The wizard view switcher.
		/// </summary>
		private readonly IWizardViewSwitcher wizardViewSwitcher;

		/// <summary>
		/// Initializes a new instance of the <see cref="RunBatchExecutionCommand" /> class.
		/// </summary>
		/// <param name="batchExecutionConfigurationViewModelLazy">The batch execution configuration view model lazy.</param>
		/// <param name="batchExecutionRunViewModelLazy">The batch execution run view model lazy.</param>
		/// <param name="batchInspectionRunnerExecutor">The runner executor.</param>
		/// <param name="wizardViewSwitcher">The wizard view switcher.</param>
		/// <param name="inspectionLogger">The inspection logger.</param>
		/// <param name="batchRunPreparer">The batch run preparer.</param>
		/// <param name="batchExecutorProgressReporter">The progress reporter.</param>
		public RunBatchExecutionCommand(
			[NotNull] Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy,
			[NotNull] Lazy<IBatchExecutionRunViewModel> batchExecutionRunViewModelLazy,
			[NotNull] IBatchInspectionRunnerExecutor batchInspectionRunnerExecutor,
			[NotNull] IWizardViewSwitcher wizardViewSwitcher,
			[NotNull] IInspectionLogger inspectionLogger,
			[NotNull] IBatchRunPreparer batchRunPreparer,
			[NotNull] IBatchExecutorProgressReporter batchExecutorProgressReporter)
		{
			this.batchExecutionConfigurationViewModelLazy = batchExecutionConfigurationViewModelLazy
				?? throw new ArgumentNullException(nameof(batchExecutionConfigurationViewModelLazy));

			this.batchExecutionRunViewModelLazy = batchExecutionRunViewModelLazy
				?? throw new ArgumentNullException(nameof(batchExecutionRunViewModelLazy));

			this.batchInspectionRunnerExecutor = batchInspectionRunnerExecutor
				?? throw new ArgumentNullException(nameof(batchInspectionRunnerExecutor));

			this.wizardViewSwitcher = wizardViewSwitcher ?? throw new ArgumentNullException(nameof(wizardViewSwitcher));

			this.inspectionLogger = inspectionLogger ?? throw new ArgumentNullException(nameof(inspectionLogger));

			this.batchRunPreparer = batchRunPreparer ?? throw new ArgumentNullException(nameof(batchRunPreparer));

			this.batchExecutorProgressReporter = batchExecutorProgressReporter
				?? throw new ArgumentNullException(nameof(batchExecutorProgressReporter));
		}

		/// <inheritdoc />
		public override bool CanExecute()
		{
			// Reading Value creates the view models on first use, so merely asking whether the
			// command can run already builds them.
			var batchExecutionConfigurationViewModel = this.batchExecutionConfigurationViewModelLazy.Value;
			var batchExecutionRunViewModel = this.batchExecutionRunViewModelLazy.Value;

			// A lazy factory may yield null; the command stays disabled rather than throwing later
			// in Execute.
			if (batchExecutionConfigurationViewModel == null || batchExecutionRunViewModel == null)
			{
				return false;
			}

			// are progress reporters registered?
			if (this.batchExecutorProgressReporter == null)
			{
				return false;
			}

			// there are validation errors
			if (batchExecutionConfigurationViewModel.HasErrors)
			{
				// Any outstanding validation error on the configuration blocks the run before the
				// preparer is asked.
				return false;
			}

			// validate required variables are set
			return this.batchRunPreparer.ValidateRequirements(batchExecutionConfigurationViewModel);
		}

		/// <inheritdoc />
		public override void Execute()
		{
			// Every failure, including from navigation and parameter mapping, is logged here;
			// the run page stays shown, but IsRunning and cancellation are reset and the run is
			// reported as failed.
			try
			{
				var batchExecutionConfigurationViewModel = this.batchExecutionConfigurationViewModelLazy.Value;
				var batchExecutionRunViewModel = this.batchExecutionRunViewModelLazy.Value;

				// The run page is shown before the progress fields are reset, so it may briefly
				// display values from a previous run.
				this.wizardViewSwitcher.NavigateToPage(batchExecutionRunViewModel);

				// Reset some ViewModel properties
				batchExecutionRunViewModel.ProgressMinimum = 0;
				// Minimum and maximum both zero means no range until the executor sets the real
				// project count.
				batchExecutionRunViewModel.ProgressMaximum = 0;
				batchExecutionRunViewModel.ProgressValue = 0;
				batchExecutionRunViewModel.BatchRunResult = BatchRunResult.NotStarted;

				// Allow progress report to cancel
				this.batchExecutorProgressReporter.EnableCancellation(true);
				// Cleared before IsRunning is set so a cancel request from an earlier run cannot
				// stop this one.
				batchExecutionRunViewModel.IsCancelRequested = false;
				batchExecutionRunViewModel.IsRunning = true;

				// Prepare runner parameter (objects)
				var optionPackagePath = BelneVel.AFApplicationCore.TheApplication.OptionPackagesPath;

				// The option package path is read from the application at run time, not from the
				// configuration view model.
				var runnerParameters = this.batchRunPreparer
					.MapRunnerParameters(batchExecutionConfigurationViewModel, optionPackagePath);

				batchExecutionRunViewModel.RunInfo =
					this.batchRunPreparer.CreateRunInfo(batchExecutionConfigurationViewModel);

				// Run
				batchExecutionRunViewModel.ProgressbarText = Resources.PreparingRun;

				// RunCore receives the view model and reporter directly and is expected to update
				// progress, result and IsRunning itself.
				this.batchInspectionRunnerExecutor.RunCore(
					runnerParameters,
					batchExecutionRunViewModel,
					this.batchExecutorProgressReporter);
			}
			catch (Exception ex)
			{
				this.inspectionLogger.WriteError(
					ex,
					"Unforeseen error while batch execution");

				this.batchExecutorProgressReporter.EnableCancellation(false);
				if (this.batchExecutionRunViewModelLazy.IsValueCreated
					&& this.batchExecutionRunViewModelLazy.Value != null)
				{
					this.batchExecutionRunViewModelLazy.Value.IsRunning = false;
					this.batchExecutionRunViewModelLazy.Value.BatchRunResult = BatchRunResult.Failed;
				}
			}
		}
	}
}
