/*
 * Runs option file manipulation in two phases, each with its own progress reporter that is
 * disposed when the phase ends. Prepare builds the executions and the Xchg.log path. Only when
 * some manipulation has an action of the configured type does it extract external archives and
 * then run the manipulator, adding their errors and histories to the result. Apply takes such a
 * result and, only when an execution carries a matching action, collects the external files and
 * saves each history through one save command.
 */
using System;
using System.IO;
using System.Linq;
using Syritia;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using JetBrains.Annotations;
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
	/// <inheritdoc />
	public class OptionFileManipulationService : IOptionFileManipulationService
	{
		private readonly IFileManipulationProgressReporterCreator progressReporterCreator;
		private readonly IFileManipulationExternalFilesExtractor fileManipulationExternalFilesExtractor;
		private readonly IFileManipulationExternalFilesCollector fileManipulationExternalFilesCollector;
		private readonly IFileManipulator fileManipulator;
		private readonly IOptionFileManipulationFactory optionFileManipulationFactory;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionFileManipulationService"/> class.
		/// </summary>
		/// <param name="progressReporterCreator">The progress reporter creator.</param>
		/// <param name="fileManipulationExternalFilesExtractor">The file manipulation external files extractor.</param>
		/// <param name="fileManipulationExternalFilesCollector">The file manipulation external files collector.</param>
		/// <param name="fileManipulator">The file manipulator.</param>
		/// <param name="optionFileManipulationFactory">The option file manipulation factory.</param>
		/// <exception cref="ArgumentNullException">
		/// </exception>
		public OptionFileManipulationService([NotNull] IFileManipulationProgressReporterCreator progressReporterCreator,
			[NotNull] IFileManipulationExternalFilesExtractor fileManipulationExternalFilesExtractor,
			[NotNull] IFileManipulationExternalFilesCollector fileManipulationExternalFilesCollector,
			[NotNull] IFileManipulator fileManipulator,
			[NotNull] IOptionFileManipulationFactory optionFileManipulationFactory)
		{
			// All five collaborators are mandatory; null fails here instead of partway through a
			// phase.
			if (progressReporterCreator == null)
			{
				throw new ArgumentNullException(nameof(progressReporterCreator));
			}

			if (fileManipulationExternalFilesExtractor == null)
			{
				throw new ArgumentNullException(nameof(fileManipulationExternalFilesExtractor));
			}

			if (fileManipulationExternalFilesCollector == null)
			{
				throw new ArgumentNullException(nameof(fileManipulationExternalFilesCollector));
			}

			if (fileManipulator == null)
			{
				throw new ArgumentNullException(nameof(fileManipulator));
			}

			if (optionFileManipulationFactory == null)
			{
				throw new ArgumentNullException(nameof(optionFileManipulationFactory));
			}

			this.progressReporterCreator = progressReporterCreator;
			this.fileManipulationExternalFilesExtractor = fileManipulationExternalFilesExtractor;
			this.fileManipulationExternalFilesCollector = fileManipulationExternalFilesCollector;
			this.fileManipulator = fileManipulator;
			this.optionFileManipulationFactory = optionFileManipulationFactory;
		}

		/// <inheritdoc />
		public void Apply(IFileManipulationPreparationResult result, FileManipulationDataContext context)
		{
			// Executions without a FileManipulation are ignored; matching uses the action type
			// from the settings.
			var hasFileManipulationActions = result.FileManipulationExecutions.Any(execution => execution.FileManipulation != null &&
			                                                                                   execution.FileManipulation.Actions.Any(
				                                                                                   a => a.ActionType == context.FileManipulationSettings.FileManipulationActionType));
			if (!hasFileManipulationActions)
			{
				return;
			}

			// The reporter is disposed when collection and history saving finish, even if one of
			// them throws.
			using (var progressReporterAdapter = progressReporterCreator.Create(Resources.FileManipulationCollectProgressName))
			{
				var fileManipulationProgress = new FileManipulationProgress(progressReporterAdapter);
				
				// Only each external file has a progress step while collecting all external files, for history saving time until the delivery happens is unknown.
				fileManipulationProgress.SetProgressMaximumValue(context.DeviceController.ExternalFiles.Count);

				// The collector adds its errors straight into the result's error collection.
				fileManipulationExternalFilesCollector.CollectAll(context, result.Errors, fileManipulationProgress);

				// One command is created and reused for every history entry.
				var saveFileManipulationHistoryCommand = optionFileManipulationFactory.CreateSaveFileManipulationHistoryCommand(context.ObjectStore);

				foreach (var fileManipulationHistory in result.FileManipulationHistory)
				{
					// Each history is saved against the source option's MinVersion.
					saveFileManipulationHistoryCommand.Execute(fileManipulationHistory, context.DeviceController, context.SourceOption.MinVersion);
				}
			}
		}
		
		/// <inheritdoc />
		public IFileManipulationPreparationResult Prepare(FileManipulationDataContext context)
		{
			var fileManipulationSettings = context.FileManipulationSettings;
			// The format string has no placeholders, so this is just the working directory joined
			// with "Xchg.log".
			var xchgLogFilePath = Path.Combine(fileManipulationSettings.WorkingDirectory, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Xchg.log"));
			// Materialized once so that the result and the manipulator share the same execution
			// list.
			var fileManipulationExecutions = FileManipulationExecutionAccessor.GetFileManipulationExecutions(context.DeviceController, context.SourceOption, context.FileManipulations).ToList();

			// The result is built before the check, so even the early return carries the log path
			// and executions.
			var preparationResult = new FileManipulationPreparationResult(xchgLogFilePath, fileManipulationExecutions);

			// Only manipulations in deliveries should be prepared, other manipulations just collect the files
			var hasFileManipulationActions = context.FileManipulations.Any(fileManipulation =>
																			 fileManipulation.Actions.Any(
																				 a => a.ActionType == fileManipulationSettings.FileManipulationActionType));
			// Here the check runs over context.FileManipulations, while Apply checks the
			// executions in the result.
			if (!hasFileManipulationActions)
			{
				return preparationResult;
			}

			using (var progressReporterAdapter = progressReporterCreator.Create(Resources.FileManipulationPreparationProgressName))
			{
				var fileManipulationProgress = new FileManipulationProgress(progressReporterAdapter);
				// One progress range covers both steps: external files plus manipulations.
				// FileManipulationProgress caps the step at this maximum, so overshooting shows
				// 100% instead of exceeding it.
				fileManipulationProgress.SetProgressMaximumValue(context.DeviceController.ExternalFiles.Count, context.FileManipulations.Count);
				
				// Extraction errors are recorded, but manipulation still runs afterwards.
				fileManipulationExternalFilesExtractor.ExtractAll(context, fileManipulationProgress)
													  .ToList()
													  .ForEach(preparationResult.Errors.Add);

				var fileManipulatorResult = fileManipulator.ManipulateAll(context, xchgLogFilePath, fileManipulationProgress, fileManipulationExecutions);

				// Manipulator errors follow the extraction errors in the same collection, and its
				// histories feed Apply later.
				fileManipulatorResult.FileManipulationErrors.ForEach(preparationResult.Errors.Add);
				fileManipulatorResult.FileManipulationHistories.ForEach(preparationResult.FileManipulationHistory.Add);
			}

			return preparationResult;
		}
	}
}
