using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.ActionExecutors;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    public class FileManipulator : IFileManipulator
    {
        /// <summary>
        /// Creates the per-action tool executor from the action's tool and the context's target
        /// resolver.
        /// </summary>
        private readonly IXchgExecutorFactory xchgExecutorFactory;
        private readonly IFileManipulationHistoryReader fileManipulationHistoryReader;
        private readonly IFileManipulationHistoryDifferFactory fileManipulationHistoryDifferFactory;
        private readonly IFileManipulationPathResolver fileManipulationPathResolver;
        private readonly ILogFileParser logFileParser;
        /// <summary>
        /// Threshold for the cell-tier controller check: firmware below 8.3.23 on that controller
        /// type falls back to the legacy XchgFile mechanism.
        /// </summary>
        private readonly Version historyMechanismV2SupportedKrcVersion = new Version(8, 3, 23);

        /// <summary>
        /// The four factory, reader and resolver arguments are checked for null; logFileParser is
        /// stored as given and is used after every action run that completes inside the try.
        /// </summary>
        public FileManipulator(
            [NotNull] IXchgExecutorFactory xchgExecutorFactory,
            [NotNull] IFileManipulationHistoryReader fileManipulationHistoryReader,
            [NotNull] IFileManipulationHistoryDifferFactory fileManipulationHistoryDifferFactory,
            [NotNull] IFileManipulationPathResolver fileManipulationPathResolver,
            ILogFileParser logFileParser)
        {
            if (xchgExecutorFactory == null)
            {
                throw new ArgumentNullException("xchgExecutorFactory");
            }

            if (fileManipulationHistoryReader == null)
            {
                throw new ArgumentNullException("fileManipulationHistoryReader");
            }

            if (fileManipulationHistoryDifferFactory == null)
            {
                throw new ArgumentNullException("fileManipulationHistoryDifferFactory");
            }

            if (fileManipulationPathResolver == null)
            {
                throw new ArgumentNullException("fileManipulationPathResolver");
            }
            this.xchgExecutorFactory = xchgExecutorFactory;
            this.fileManipulationHistoryReader = fileManipulationHistoryReader;
            this.fileManipulationHistoryDifferFactory = fileManipulationHistoryDifferFactory;
            this.fileManipulationPathResolver = fileManipulationPathResolver;
            this.logFileParser = logFileParser;
        }

        /// <summary>
        /// Logs the option identifier and manipulate mode, then delegates all work to
        /// ExecuteFileManipulations.
        /// </summary>
        public FileManipulatorResult ManipulateAll(
            FileManipulationDataContext context,
            string logFilePath,
            IFileManipulationProgress fileManipulationProgress,
            IList<FileManipulationExecution> fileManipulationExecutions)
        {
            LogInfo(context.Logger, "[{0}]\tExecute file manipulations mode {1}", context.SourceOption.Identifier, context.FileManipulationSettings.ManipulateMode);

            return this.ExecuteFileManipulations(context, logFilePath, fileManipulationProgress, fileManipulationExecutions);
        }

        /// <summary>
        /// Formats the message with the arguments before writing it as an info entry.
        /// </summary>
        private static void LogInfo(ILogger logger, string message, params object[] arguments)
        {
            message = message.FormatInvariant(arguments);
            logger.WriteInfo(message);
        }

        /// <summary>
        /// Deletes the folder and everything in it; any failure is only logged and never rethrown,
        /// so cleanup cannot abort the remaining actions.
        /// </summary>
        private static void TryDeleteDirectory(string directory, ILogger logger)
        {
            try
            {
                LogInfo(logger, "Try to delete directory '{0}'.", directory);
                Directory.Delete(directory, true);
                LogInfo(logger, "Directory '{0}' has been deleted.", directory);
            }
            catch (Exception exception)
            {
                LogInfo(logger, "Directory '{0}' could not be deleted. Exception: {1}{2}", directory, Environment.NewLine, exception.Message);
            }
        }

        /// <summary>
        /// Builds a unique folder name from a new Guid in "N" format (32 hex digits, no hyphens)
        /// under the working directory and creates it, including any missing parent folders.
        /// </summary>
        private static string CreateActionDirectory(string workingDirectory)
        {
            string actionDirectory =
                 Path.Combine(workingDirectory, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(actionDirectory);

            return actionDirectory;
        }

        /// <summary>
        /// Builds the five history managers, one per kind of XchgFile action, which the V2 executor
        /// receives as its collection of executors.
        /// </summary>
        private static ICollection<IXchgFileActionHistoryManager> GetXchgFileActionExecutors(IActionUtilities actionUtilities, ILogger logger, IActionMarkerCreator actionMarkerCreator)
        {
            return new IXchgFileActionHistoryManager[]
            {
                 new CutActionHistoryManager(actionUtilities, actionMarkerCreator, logger),
                 new ReplaceActionHistoryManager(actionUtilities, actionMarkerCreator, logger),
                 new InsertActionHistoryManager(actionUtilities ,logger, actionMarkerCreator),
                 new InsertSectionActionHistoryManager(actionUtilities, logger),
                 new ChangeValActionHistoryManager(actionUtilities),
            };
        }

        private FileManipulatorResult ExecuteFileManipulations(
            FileManipulationDataContext context,
            string logFilePath,
            IFileManipulationProgress fileManipulationProgress,
            IEnumerable<FileManipulationExecution> fileManipulationExecutions)
        {
            FileManipulationSettings settings = context.FileManipulationSettings;
            ITargetFileResolver resolver = context.TargetFileResolver;
            FileManipulatorResult result = new FileManipulatorResult();
            List<IExternalFile> availableExternalFiles = context.AvailableExternalFilesToManipulate.ToList();

            // Reuses the incoming list when it already is one, so clearing ExecutedFiles below
            // changes the caller's execution objects.
            IList<FileManipulationExecution> executions = fileManipulationExecutions as IList<FileManipulationExecution> ??
                                                           fileManipulationExecutions.ToList();
            // With IgnoreExecutedFiles, every execution starts with an empty ExecutedFiles list,
            // including those the filter below drops.
            if (context.IgnoreExecutedFiles)
            {
                foreach (FileManipulationExecution fs in executions)
                {
                    fs.ExecutedFiles.Clear();
                }
            }

            // Keeps only executions that have a FileManipulation with at least one action of the
            // configured action type; the result is a new list, so reversing it does not reorder
            // the caller's list.
            executions = executions.Where(fm => fm.FileManipulation != null &&
                                                fm.FileManipulation.Actions.Any(a => a.ActionType == settings.FileManipulationActionType))
                                   .ToList();

            // Together with the reversal inside ExecuteFileManipulationActions this undoes in full
            // reverse order: executions A(a1, a2) and B(b1) run as b1, a2, a1.
            if (settings.ManipulateMode == ManipulateMode.UndoFromHistory)
            {
                // we have to perform the operations in reverse order
                executions = executions.Reverse().ToList();
            }

            // Shared by every action of every execution and passed by ref to the log parser after
            // each action, so its value carries from one parser call to the next.
            int logSkipLines = 0;
            foreach (FileManipulationExecution fileManipulationExecution in executions)
            {
                LogInfo(context.Logger, "Extract file manipulation action contents and execute file manipulations for '{0}'", fileManipulationExecution.FileManipulation.Name);
                fileManipulationProgress.IncrementProgress();

                var autoGeneratedFiles = FileManipulationErrorHelper.GetAutoGeneratedFiles(fileManipulationExecution.FileManipulation.TargetFile, resolver, availableExternalFiles).ToList();
                if (autoGeneratedFiles.Any())
                {
                    foreach (var generatedFile in autoGeneratedFiles)
                    {
                        result.FileManipulationErrors.AddErrorMessage(FileManipulationErrorType.TargetFileIsAutoGenerated, fileManipulationExecution.FileManipulation.TargetFile, Resources.FileManipulationNotAllowed, generatedFile);
                    }
                    continue;
                }

                // Only actions matching the configured action type are run; other actions of the
                // same manipulation are ignored.
                List<FileManipulationAction> filteredActions = fileManipulationExecution.FileManipulation.Actions
                                                                                        .Where(action => action.ActionType == settings.FileManipulationActionType)
                                                                                        .ToList();
                List<FileManipulationActionExecutionResult> actionResults =
                    this.ExecuteFileManipulationActions(context, filteredActions, fileManipulationExecution, logFilePath, ref logSkipLines);

                // Success means no action result holds an entry with Error severity; warnings
                // alone still count as success.
                if (actionResults.All(r => !r.FileManipulationErrors.Any(x => x.Severity.Equals(MessageSeverity.Error))))
                {
                    // Adds the resolved target paths of the external files, skipping paths already
                    // present, so repeated runs do not create duplicates.
                    List<string> executedFilesTmp = fileManipulationPathResolver.GetTargetPathForExternalFilesToManipulate(fileManipulationExecution.FileManipulation, availableExternalFiles).ToList();
                    foreach (string executedFile in executedFilesTmp.Where(executedFile => !fileManipulationExecution.ExecutedFiles.Contains(executedFile)))
                    {
                        fileManipulationExecution.ExecutedFiles.Add(executedFile);
                    }
                }
                else
                {
                    // Any Error-severity entry discards the whole record of executed files for
                    // this execution.
                    fileManipulationExecution.ExecutedFiles.Clear();
                }

                // Merges every action's errors into the overall result and keeps only the
                // histories that were actually produced.
                foreach (FileManipulationActionExecutionResult r in actionResults)
                {
                    r.FileManipulationErrors.ForEach(result.FileManipulationErrors.Add);
                    if (r.FileManipulationHistory != null)
                    {
                        result.FileManipulationHistories.Add(r.FileManipulationHistory);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns one result per action that was attempted, in run order, so callers can match
        /// errors and histories to actions.
        /// </summary>
        private List<FileManipulationActionExecutionResult> ExecuteFileManipulationActions(
            FileManipulationDataContext context,
            IEnumerable<FileManipulationAction> fileManipulationActions,
            FileManipulationExecution fileManipulationExecution,
            string logFilePath,
            ref int logSkipLines)
        {
            var returnValue = new List<FileManipulationActionExecutionResult>();

            // One folder path is used per execution. The finally block below deletes it after
            // each action that reaches the try; extracting the next action's files creates it again.
            string actionDirectory = CreateActionDirectory(context.FileManipulationSettings.WorkingDirectory);

            // The executors are built once per execution and shared by all of its actions; the V2
            // executor gets the same serializer, reader, resolver and marker creator as the other
            // helpers.
            FileManipulation fileManipulation = fileManipulationExecution.FileManipulation;
            ITargetFileResolver resolver = context.TargetFileResolver;

            //Legacy mechanism V1
            var xmlFileValueReader = new XmlFileValueReader();
            var xchgXmlInputActionSerializer = new XchgXmlInputActionSerializer();
            var fileManipulationActionFileWriter = new FileManipulationActionFileWriter(context.Logger);

            var xchgXmlManipulationActionExecutor = new XchgXmlManipulationActionExecutor(this.fileManipulationHistoryReader, xchgXmlInputActionSerializer, xmlFileValueReader, context, fileManipulationActionFileWriter);

            var xchgFileTaskExecutor = new XchgFileInputActionSerializer();
            var fileManipulationExecutor = new XchgFileManipulationActionExecutor(this.fileManipulationHistoryDifferFactory, this.fileManipulationHistoryReader, this.fileManipulationPathResolver, context, fileManipulationExecution, xchgFileTaskExecutor);

            //Executors for consolidating changes from the runtime
            var actionMarkerCreator = new ActionMarkerCreator();
            var actionUtilities = new ActionUtilities();

            var otherHistoryEntriesAnalyzer = new HistoryAnalyzer(actionUtilities);
            var legacyHistoryHandler = new LegacyHistoryHandler(new LegacyHistoryContainerProvider(actionUtilities, actionMarkerCreator, context.Logger));
            var multipleMatchesHandler = new MultipleMatchesHandler(actionUtilities, actionMarkerCreator);

            ICollection<IXchgFileActionHistoryManager> executors = GetXchgFileActionExecutors(actionUtilities, context.Logger, actionMarkerCreator);
            //New Mechanism V2
            var xchgFileManipulationActionExecutorV2 = new XchgFileManipulationActionExecutorV2(xchgFileTaskExecutor, executors, context,  fileManipulationHistoryReader,
                                                                                                fileManipulationPathResolver, fileManipulationExecution, actionMarkerCreator,
                                                                                                otherHistoryEntriesAnalyzer, legacyHistoryHandler, multipleMatchesHandler, actionUtilities);


            // Reversal is lazy; the sequence is only enumerated by the loop below.
            if (context.FileManipulationSettings.ManipulateMode == ManipulateMode.UndoFromHistory)
            {
                // we have to perform the operations in reverse order
                fileManipulationActions = fileManipulationActions.Reverse();
            }
            foreach (FileManipulationAction fileManipulationAction in fileManipulationActions)
            {
                FileManipulationActionExecutionResult result = new FileManipulationActionExecutionResult();
                LogInfo(context.Logger, "Execute file manipulation action '{0}'", fileManipulationAction.Name);

                // Executor creation and the tool check sit outside the try, so their exceptions
                // leave the method instead of being recorded as action errors.
                IXchgExecutor<FileManipulationAction> xchgExecutor =
                    this.xchgExecutorFactory.CreateFileManipulationExecutor(fileManipulationAction.Tool, resolver);
                // throws an exception if no matching XchgExecutor could be found or the Xchg tools does not exist
                xchgExecutor.ThrowExceptionIfToolsNotFound();

                // An unauthorized target or a missing target file yields an error result for this
                // action and moves on without extracting any files; these results are added here
                // because the finally block is not reached.
                if (!resolver.IsTargetPathAuthorized(fileManipulationAction.FileManipulation.TargetFile))
                {
                    result.FileManipulationErrors.AddActionErrorMessage(FileManipulationErrorType.TargetDriveNotAllowed, fileManipulationAction.FileManipulation.TargetFile, fileManipulationAction.Name, Resources.FileManipulationTargetDriveNotAllowed.FormatInvariant(fileManipulation.TargetFile));
                    LogInfo(context.Logger, "! Target path for '{0}' is not authorized", fileManipulationAction.FileManipulation.TargetFile);
                    returnValue.Add(result);
                    continue;
                }

                if (!xchgExecutor.TargetFileExists(fileManipulationAction))
                {
                    result.FileManipulationErrors.AddActionErrorMessage(FileManipulationErrorType.TargetFileDoesNotExist, fileManipulationAction.FileManipulation.TargetFile, fileManipulationAction.Name, Resources.FileManipulationTargetFileDoesNotExist.FormatInvariant(fileManipulation.TargetFile));
                    LogInfo(context.Logger, "! Target file '{0}' does not exists", fileManipulationAction.FileManipulation.TargetFile);
                    returnValue.Add(result);
                    continue;
                }

                try
                {
                    // Everything from here on runs inside try/finally, so each outcome, including
                    // exceptions, is added to returnValue exactly once and the action folder is
                    // deleted afterwards.
                    string resolvedTargetFile = resolver.ResolveAbsolutePath(fileManipulationAction.FileManipulation.TargetFile);
                    
                    if (fileManipulationAction.Tool == FileManipulationTool.XchgFile)
                    {
                        LogInfo(context.Logger, "Determining which file manipulation mechanism to use");
                        // The control file is extracted first without the third flag so the V2
                        // executor can inspect the folder and decide whether it can handle this
                        // action.
                        fileManipulationActionFileWriter.ExtractControlFileAndAdditionalFiles(fileManipulationAction, actionDirectory, false);

                        // V2 is used only when it accepts the action and the controller is not a
                        // cell-tier controller on older firmware; for example firmware 8.3.22 on a
                        // cell-tier controller uses the legacy path even if CanExecuteAction is
                        // true, while 8.3.23 uses V2.
                        bool canExecuteAction = xchgFileManipulationActionExecutorV2.CanExecuteAction(fileManipulationAction.Name, actionDirectory);
                        var controllerVersion = new BelneVel.Contracts.Version(context.DeviceController.FirmwareVersion);
                        bool isCellTierController = PlatformDependencyFilter.GetControllerType(context.DeviceController.ControllerType) == BelneVel.Contracts.DeviceInfo.ControllerType.CellTierController;
                        bool isCellTierControllerAndOlderFirmware = isCellTierController && controllerVersion.ToSystemVersion() < historyMechanismV2SupportedKrcVersion;

                        if (canExecuteAction && !isCellTierControllerAndOlderFirmware)
                        {
                            LogInfo(context.Logger, "\t-New mechanism supported");
                            result = xchgFileManipulationActionExecutorV2.ExecuteManipulationAction(logFilePath, fileManipulationAction, resolvedTargetFile, xchgExecutor, actionDirectory);
                        }
                        else
                        {
                            // Empty files are reported faulty with the new mechanism, so we keep the LegacyMechanism as fallback.
                            fileManipulationActionFileWriter.ExtractControlFileAndAdditionalFiles(fileManipulationAction, actionDirectory, true, "EmptyLinePlaceHolder");
                            LogInfo(context.Logger, "\t-New mechanism NOT supported, using old mechanism");
                            // The legacy executor works on the files re-extracted into the same
                            // folder with the placeholder argument above.
                            result = fileManipulationExecutor.ExecuteManipulationAction(logFilePath, fileManipulationAction, resolvedTargetFile, xchgExecutor, actionDirectory);
                        }
                    }
                    else
                    {
                        // Non-XchgFile tools always go through the XchgXml executor after a plain
                        // extraction.
                        fileManipulationActionFileWriter.ExtractControlFileAndAdditionalFiles(fileManipulationAction, actionDirectory, false);
                        result = xchgXmlManipulationActionExecutor.ExecuteManipulationAction(logFilePath, fileManipulationAction, resolvedTargetFile, xchgExecutor, actionDirectory);
                    }

                    // When the executor already reported errors, the log parser is still called
                    // with the shared counter, but its answer is ignored and no log error is
                    // added.
                    if (result.FileManipulationErrors.Any())
                    {
                        this.logFileParser.HasLogFileErrors(logFilePath, ref logSkipLines);
                        continue;
                    }

                    // With a clean executor result, errors found in the log file become a single
                    // Error-severity LogFileContainsErrors entry with an empty message.
                    if (this.logFileParser.HasLogFileErrors(logFilePath, ref logSkipLines))
                    {
                        result.FileManipulationErrors.Add(new FileManipulationError(FileManipulationErrorType.LogFileContainsErrors, fileManipulation.TargetFile, fileManipulationAction.Name, string.Empty, MessageSeverity.Error));
                    }
                    continue;
                }
                catch (Exception e)
                {
                    // An unnamed action is reported with an empty name in the user message.
                    string actionInformation = !string.IsNullOrEmpty(fileManipulationAction.Name) ? fileManipulationAction.Name : string.Empty;
                    string unhandledExceptionMessage = string.Format(Resources.FileManipulationUnhandledException, actionInformation, Environment.NewLine, e.Message);
                    LogInfo(context.Logger, "# An exception of type '{0}' occured with message '{1}'", e.GetType(), e.Message);
                    DebugLogger.WriteError(e);
                    // The exception is recorded on the current result, which may already hold an
                    // executor's result if the exception came after the executor returned, for
                    // example from the log parser.
                    result.FileManipulationErrors.AddActionErrorMessage(FileManipulationErrorType.UnhandledExceptionError, fileManipulationAction.FileManipulation.TargetFile, fileManipulationAction.Name, e.Message, unhandledExceptionMessage);
                    continue;
                }
                finally
                {
                    // Runs after every try outcome, including the continue statements, so each
                    // attempted action is recorded once and its folder is removed before the next
                    // action creates it again.
                    returnValue.Add(result);

                    TryDeleteDirectory(actionDirectory, context.Logger);
                }
            }

            // Consolidation of changes from the runtime might lead to additional entries in the FileManipulationResult. However to display it correctly in the ExceptionListedMessageBox
            // it has to have the severity warning. Otherwise the user will be prompted with a type based Catch-Decide-Throw and has the ability to install with errors.
            foreach (FileManipulationActionExecutionResult actionResult in returnValue)
            {
                // Example: a result holding [Warning, Error] is reduced to [Error], while a result
                // holding only [Warning] keeps it.
                if (actionResult.FileManipulationErrors.Any(x => x.Severity.Equals(MessageSeverity.Error)))
                {
                    actionResult.FileManipulationErrors.RemoveAll(f => !f.Severity.Equals(MessageSeverity.Error));
                }
            }

            return returnValue;
        }
    }
}
