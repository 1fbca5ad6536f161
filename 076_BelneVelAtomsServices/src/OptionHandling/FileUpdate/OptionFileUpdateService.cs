/*
 * Runs a file update in three phases over one FileUpdateDataContext. Prepare extracts the actions'
 * source files from the device controller's external files and reports any that are missing.
 * Execute extracts the target files, writes each action's upgrade content into the working
 * directory and runs the updater. Finalize hands the execution errors to the collector. Each phase
 * opens its own progress reporter through the creator, wraps it in a FileManipulationProgress
 * sized from the context, and disposes it when the phase ends. Finalize takes the
 * FileUpdateExecutionResult that Execute returned.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.FileUpdate
{
    public class OptionFileUpdateService : IOptionFileUpdateService
    {
        /// <summary>
        /// Used only by Finalize, which passes it the device controller, the object store, the
        /// destination resolver and the execution errors.
        /// </summary>
        private readonly IFileUpdateExternalFilesCollector fileUpdateExternalFilesCollector;
        private readonly IFileManipulationProgressReporterCreator progressReporterCreator;
        /// <summary>
        /// Used by Prepare for source files and by Execute for destination and upgrade files; every
        /// error it returns is added to that phase's result.
        /// </summary>
        private readonly IFileUpdateExternalFilesExtractor fileUpdateExternalFilesExtractor;
        /// <summary>
        /// Runs the update pass in Execute; the errors it yields are sorted into warnings or errors
        /// by their type.
        /// </summary>
        private readonly IFileUpdater fileUpdater;
        /// <summary>
        /// Passed on to the extractor and collector calls; this class does not write to it itself.
        /// </summary>
        private readonly IOptionHandlingLogger logger;

        public OptionFileUpdateService(
            [NotNull] IFileManipulationProgressReporterCreator progressReporterCreator,
            IFileUpdateExternalFilesExtractor fileUpdateExternalFilesExtractor,
            IFileUpdateExternalFilesCollector fileUpdateExternalFilesCollector,
            IFileUpdater fileUpdater,
            [NotNull] IOptionHandlingLogger logger)
        {
            // All five dependencies are required, and a null one throws ArgumentNullException
            // naming its parameter, so the phases below never check them again.
            if (progressReporterCreator == null)
            {
                throw new ArgumentNullException("progressReporterCreator");
            }
            if (fileUpdateExternalFilesExtractor == null)
            {
                throw new ArgumentNullException("fileUpdateExternalFilesExtractor");
            }
            if (fileUpdateExternalFilesCollector == null)
            {
                throw new ArgumentNullException("fileUpdateExternalFilesCollector");
            }
            if (fileUpdater == null)
            {
                throw new ArgumentNullException("fileUpdater");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.progressReporterCreator = progressReporterCreator;
            this.fileUpdateExternalFilesExtractor = fileUpdateExternalFilesExtractor;
            this.fileUpdateExternalFilesCollector = fileUpdateExternalFilesCollector;
            this.fileUpdater = fileUpdater;
            this.logger = logger;
        }

        public FileUpdatePreparationResult Prepare(FileUpdateDataContext context)
        {
            // The preparation result is bound to the working directory; extraction failures and
            // missing source files both end up in its Errors list.
            var result = new FileUpdatePreparationResult(context.WorkingDirectory);

            // The using block disposes the reporter on every exit, including the return inside it
            // and any exception thrown during extraction.
            using (IFileManipulationProgressReporterAdapter fileManipulationProgressReporterAdapter = progressReporterCreator.Create(Resources.FileUpdatePreparationProgressName))
            {
                var progress = new FileManipulationProgress(fileManipulationProgressReporterAdapter);
                // One progress step is budgeted per external file, since the extractor advances
                // once for each suitable external file it examines.
                progress.SetProgressMaximumValue(context.DeviceController.ExternalFiles.Count);

                // The returned errors cover both extraction failures and each source file still
                // absent on disk afterwards, reported per action.
                fileUpdateExternalFilesExtractor.ExtractProjectSourceFiles(context.FileUpdateActions,
                                                                           context.DeviceController,
                                                                           context.SourceFileResolver,
                                                                           progress,
                                                                           logger)
                                                .ForEach(result.Errors.Add);

                return result;
            }
        }

        public FileUpdateExecutionResult Execute(FileUpdateDataContext context)
        {
            using (IFileManipulationProgressReporterAdapter fileManipulationProgressReporterAdapter = progressReporterCreator.Create(Resources.FileUpdateExecuteProgressName))
            {
                var fileManipulationProgress = new FileManipulationProgress(fileManipulationProgressReporterAdapter);

                // Three counts are given, one per pass below: external files for destination
                // extraction, actions for writing upgrade files, and actions again for the
                // updater. For example, 4 external files and 2 actions give 4, 2 and 2.
                fileManipulationProgress.SetProgressMaximumValue(
                    context.DeviceController.ExternalFiles.Count,
                    context.FileUpdateActions.Count,
                    context.FileUpdateActions.Count);

                var fileManipulationErrors = fileUpdateExternalFilesExtractor.ExtractProjectDestinationFiles(context.FileUpdateActions,
                                                                                                             context.DeviceController,
                                                                                                             context.DestinationFileResolver,
                                                                                                             fileManipulationProgress,
                                                                                                             logger);

                // The updater's log goes to convert.log in the working directory, and this path is
                // handed to UpdateAll.
                var result = new FileUpdateExecutionResult(Path.Combine(context.WorkingDirectory, "convert.log"));

                fileManipulationErrors.ForEach(result.Errors.Add);

                // If any target file could not be extracted, for example because an editor holds
                // unsaved changes to it, no upgrade files are written and the updater does not
                // run.
                if (result.HasErrors)
                {
                    return result;
                }

                // Errors from writing upgrade files are recorded, but they do not stop the updater
                // from running.
                fileUpdateExternalFilesExtractor.ExtractUpgradeFiles(context.FileUpdateActions,
                                                                     context.WorkingDirectory,
                                                                     fileManipulationProgress)
                                                .ForEach(result.Errors.Add);
                                             
                foreach (FileManipulationError fileManipulationError in fileUpdater.UpdateAll(context,
                    result.LogFilePath, fileManipulationProgress))
                {
                    // Only LogFileContainsWarnings is treated as a warning; every other error type
                    // goes to Errors.
                    if (fileManipulationError.ErrorType == FileManipulationErrorType.LogFileContainsWarnings)
                    {
                        result.Warnings.Add(fileManipulationError);
                    }
                    else
                    {
                        result.Errors.Add(fileManipulationError);
                    }
                }

                return result;
            }
        }

        public void Finalize(FileUpdateExecutionResult result, FileUpdateDataContext context)
        {
            // Works on the result that Execute produced, whose Errors list is handed to Collect
            // together with the destination resolver.
            using (IFileManipulationProgressReporterAdapter fileManipulationProgressReporterAdapter = progressReporterCreator.Create(Resources.FileManipulationCollectProgressName))
            {
                var fileManipulationProgress = new FileManipulationProgress(fileManipulationProgressReporterAdapter);
                // As in Prepare, one progress step is budgeted per external file.
                fileManipulationProgress.SetProgressMaximumValue(context.DeviceController.ExternalFiles.Count);

                fileUpdateExternalFilesCollector.Collect(context.DeviceController,
                                                         context.ObjectStore,
                                                         context.DestinationFileResolver,
                                                         result.Errors,
                                                         fileManipulationProgress,
                                                         logger);
            }
        }
    }
}
