/*
 * Applies an action file of xchg subactions to one or more target files and records per-file
 * change history so a later run can redo or undo the work. CanExecuteAction checks that each
 * deserialized subaction type has a matching history manager. ExecuteManipulationAction resolves
 * the target files, loads the stored history and then runs each subaction over each file in turn.
 * For each pair it builds a fresh execution context, repairs legacy or defect history, lets the
 * history manager decide the change and runs the xchg tool on the rewritten action file.
 * Afterwards it drops history entries older than schema 2.0 and returns the merged history and
 * errors.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Enums;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper.WildcardManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;



namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile
{
    /// <summary>
    /// Holds no per-call state in fields, so one instance can serve repeated calls that share the
    /// injected data context and execution record.
    /// </summary>
    public class XchgFileManipulationActionExecutorV2
    {
        public XchgFileManipulationActionExecutorV2([NotNull] IXchgFileInputActionSerializer xchgFileInputActionSerializer, [NotNull] ICollection<IXchgFileActionHistoryManager> executors,
            [NotNull] FileManipulationDataContext context, [NotNull] IFileManipulationHistoryReader fileManipulationHistoryReader, [NotNull] IFileManipulationPathResolver fileManipulationPathResolver,
            [NotNull] FileManipulationExecution fileManipulationExecution, [NotNull] IActionMarkerCreator actionMarkerCreator, [NotNull] IHistoryAnalyzer historyAnalyzer,
            [NotNull] ILegacyHistoryHandler legacyHistoryHandler, [NotNull] IMultipleMatchesHandler multipleMatchesHandler, [NotNull] IActionUtilities actionUtilities)
        {
            if (xchgFileInputActionSerializer == null) throw new ArgumentNullException(nameof(xchgFileInputActionSerializer));
            if (executors == null) throw new ArgumentNullException(nameof(executors));
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (fileManipulationHistoryReader == null) throw new ArgumentNullException(nameof(fileManipulationHistoryReader));
            if (fileManipulationPathResolver == null) throw new ArgumentNullException(nameof(fileManipulationPathResolver));
            if (fileManipulationExecution == null) throw new ArgumentNullException(nameof(fileManipulationExecution));
            if (actionMarkerCreator == null) throw new ArgumentNullException(nameof(actionMarkerCreator));
            if (legacyHistoryHandler == null) throw new ArgumentNullException(nameof(legacyHistoryHandler));
            if (multipleMatchesHandler == null) throw new ArgumentNullException(nameof(multipleMatchesHandler));
            if (actionUtilities == null) throw new ArgumentNullException(nameof(actionUtilities));

            // The data context supplies the logger, settings, option and device used by every
            // later call; the other dependencies are collaborators invoked in
            // ExecuteManipulationAction.
            this.xchgFileInputActionSerializer = xchgFileInputActionSerializer;
            this.executors = executors;
            this.context = context;
            this.fileManipulationHistoryReader = fileManipulationHistoryReader;
            this.fileManipulationPathResolver = fileManipulationPathResolver;
            this.fileManipulationExecution = fileManipulationExecution;
            this.actionMarkerCreator = actionMarkerCreator;
            this.historyAnalyzer = historyAnalyzer;
            this.legacyHistoryHandler = legacyHistoryHandler;
            this.multipleMatchesHandler = multipleMatchesHandler;
            this.actionUtilities = actionUtilities;
        }

        /// <summary>
        /// Returns true only if the action file yields at least one subaction and every subaction
        /// type is claimed by some history manager in executors.
        /// </summary>
        public bool CanExecuteAction(string actionName, string actionDirectory)
        {
            var actionFile = Path.Combine(actionDirectory, actionName);
            // An empty additional-file list is passed because this check only needs the subaction
            // types, not any extra inputs the real execution supplies.
            var inputActions = xchgFileInputActionSerializer.Deserialize(actionFile, new List<AdditionalFile>()).ToList();

            foreach (var action in inputActions)
            {
                // Any stops at the first manager that claims the type; one unmatched subaction is
                // enough to reject the whole file.
                var executor = executors.Any(e => e.CanHandleActionType(action.Type));
                if (executor == false)
                {
                    actionUtilities.TryLog(context.Logger, MessageSeverity.Debug, "\t-Action {0} has no executor", action.Type);
                    return false;
                }
            }

            // An empty list passes the loop above without a return, so emptiness is checked here
            // and treated as a deserialization failure.
            if (inputActions.Any() == false)
            {
                actionUtilities.TryLog(context.Logger, MessageSeverity.Debug,
                    "\t-Action {0} could not be deserialized, maybe its format is unknown or not supported", actionName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs every subaction in list order, and each subaction over every target file. History
        /// entries found in the stored history are changed in place, new ones are collected in
        /// targetFileChangesResult. Both end up in the returned history.
        /// </summary>
        public FileManipulationActionExecutionResult ExecuteManipulationAction(string logFilePath, FileManipulationAction action, string targetFile,
            IXchgExecutor<FileManipulationAction> xchgToolExecutor, string actionDirectory)
        {
            var result = new FileManipulationActionExecutionResult();

            var actionFile = Path.Combine(actionDirectory, action.Name);
            // Unlike CanExecuteAction, the action's own additional files are passed so the
            // deserialized subactions can reference them.
            var inputActions = xchgFileInputActionSerializer.Deserialize(actionFile, action.AdditionalFiles).ToList();
            var actionExecutionResults = new List<ActionExecutionResult>();
            var targetFileChangesResult = new List<TargetFileChanges>();

            // resolve files to manipulate
            var isRecursiveSearch = action.GetIsRecursiveSearch();
            // The target may expand to several files, for example through a wildcard; more than
            // one file switches on the copied-wildcard bookkeeping further down.
            var filesToManipulate = fileManipulationPathResolver.GetFilesToManipulate(targetFile, isRecursiveSearch).ToList();
            // Files already handled earlier in this execution are skipped unless the settings ask
            // to ignore that record.
            if (context.IgnoreExecutedFiles == false)
            {
                RemoveExecutedFiles(filesToManipulate, fileManipulationExecution.ExecutedFiles, context.TargetFileResolver);
            }
            // Joins option identifier, target file name without extension and action name with
            // spaces; option "OPT1", target "C:\cfg\app.ini" and action "a1.xml" give "OPT1 app
            // a1.xml".
            var fileManipulationIdentifier = $"{context.SourceOption.Identifier} {Path.GetFileNameWithoutExtension(action.FileManipulation.TargetFile)} {action.Name}";

            // Loaded once for all subactions and files; the entries it returns are mutated by the
            // loop and returned in the result.
            var history = fileManipulationHistoryReader.GetFileManipulationHistory(
                context.DeviceController,
                context.SourceOption.Identifier,
                context.SourceOption.MinVersion,
                action);

            // Taken before reversing so it stays the index of the last subaction in file order.
            var maxActionIndex = inputActions.Count - 1;
            // Undo walks the subactions backwards so later changes are reverted before the earlier
            // ones they were built on.
            var isUndoMode = context.FileManipulationSettings.ManipulateMode.Equals(ManipulateMode.UndoFromHistory);
            if (isUndoMode)
            {
                inputActions.Reverse();
            }

            // Note: We process sequential order because each action might also depend on the previous action
            foreach (var subaction in inputActions) // list is already in the right order
            {
                // In undo mode this is the position in the reversed list, which the ActionIndex
                // expression below maps back to the original order.
                var actionIndex = inputActions.IndexOf(subaction);

                // First cannot fail here when CanExecuteAction accepted the same file, since each
                // type then has a claiming manager.
                var executor = executors.First(e => e.CanHandleActionType(subaction.Type));
                // Collects, for this subaction only, which files were changed and which were not,
                // so undo can later treat the unchanged ones as copies.
                var copiedWildcardManipulationData = new CopiedWildcardManipulationData();

                foreach (var fileToManipulate in filesToManipulate)
                {
                    // process files
                    var relativeTargetFilePath =
                        FileManipulationHistoryDiffer.GetRelativeTargetFilePath(context.FileManipulationSettings.WorkingDirectory, fileToManipulate);
                    // Yields the history entry for this file, creating and registering an empty
                    // one when none exists yet.
                    var targetFileChanges = GetTargetFileChanges(history, relativeTargetFilePath, targetFileChangesResult);
                    // With three subactions in undo mode the list is reversed; the first one
                    // processed has IndexOf 0 and gets ActionIndex 2 - 0 = 2, its place in file
                    // order.
                    var executionContext = new ActionExecutionDataContext
                    {
                        ActionIndex = (isUndoMode ? (maxActionIndex - actionIndex) : actionIndex)
                    };

                    // set existing value on target file change
                    var existingDataInHistory = false;
                    // Matches by subaction name; a stored entry whose type differs is removed, so
                    // the subaction starts with a new entry.
                    var targetFileChange = GetExistingTargetFileChange(targetFileChanges, subaction, executionContext);
                    if (targetFileChange == null)
                    {
                        // New entries carry schema 2.0, so DeleteLegacyHistory keeps them.
                        executionContext.TargetFileChange = new ChangedValuePair
                        {
                            HistorySchemaVersion = historySchemaVersion.ToString(),
                            SubactionName = subaction.ActionName,
                            XchgInputActionType = subaction.Type
                        };
                        // Added to the file's entry list at once, so the executor's changes to
                        // this pair land in the history returned at the end.
                        targetFileChanges.ChangedValues.Add(executionContext.TargetFileChange);
                    }
                    else
                    {
                        existingDataInHistory = true;
                        executionContext.TargetFileChange = targetFileChange;
                    }

                    // Each file gets its own result of Clone rather than the shared subaction
                    // instance held in inputActions.
                    executionContext.Action = subaction.Clone<BaseXchgFileInputAction>();
                    executionContext.ManipulateMode = context.FileManipulationSettings.ManipulateMode;
                    executionContext.TargetFilePath = targetFileChanges.TargetFilePath;
                    executionContext.FileManipulationIdentifier = fileManipulationIdentifier;
                    // Content is read from disk per subaction, so it reflects writes by the xchg
                    // tool for earlier subactions and files.
                    executionContext.TargetFileContent = File.ReadAllLines(fileToManipulate).ToList();
                    // The marker is built from the context as filled so far; MaxActionsCount and
                    // the history creator are set only after this call.
                    executionContext.ActionMarker = actionMarkerCreator.CreateActionMarker(executionContext);
                    executionContext.MaxActionsCount = inputActions.Count;
                    executionContext.ChangeValueHistoryCreator = new ChangeValueHistoryCreator(xchgToolExecutor, actionDirectory);

                    // Only Legacy and Defect need extra handling; any other state goes straight to
                    // the executor.
                    var historyState = historyAnalyzer.GetHistoryState(executionContext, targetFileChanges, historySchemaVersion, existingDataInHistory);
                    switch (historyState)
                    {
                        case HistoryState.Legacy:
                            actionUtilities.TryLog(context.Logger, MessageSeverity.Debug,
                                $"Found legacy history for file {executionContext.TargetFilePath}. Converting history.");

                            // Legacy conversion may change TargetFileContent, which is why the
                            // content is written back to the file once conversion succeeds.
                            try
                            {
                                var legacyHistoryContainer =
                                    legacyHistoryHandler.GetLegacyHistoryContainer(executionContext, result, targetFileChanges.ChangedValues);

                                actionUtilities.TryLog(context.Logger, MessageSeverity.Debug, "Setting new FileManipulationValue to:\r\n{0}",
                                    legacyHistoryContainer.HistoryValue);
                                executionContext.TargetFileChange.FileManipulationValue = legacyHistoryContainer.HistoryValue;

                                actionUtilities.TryLog(context.Logger, MessageSeverity.Debug, "Setting new ReplacedValue to:\r\n{0}",
                                    legacyHistoryContainer.OriginValue);
                                executionContext.TargetFileChange.ReplacedValue = legacyHistoryContainer.OriginValue;

                                actionUtilities.TryLog(context.Logger, MessageSeverity.Debug, "Successfully converted history");

                                File.WriteAllLines(fileToManipulate, executionContext.TargetFileContent.ToArray());
                            }
                            catch (Exception e)
                            {
                                actionUtilities.TryLog(context.Logger, MessageSeverity.Warning,
                                    "An error occurred while converting history. Trying to reinstall option without previous installation data");
                                actionUtilities.TryLog(context.Logger, MessageSeverity.Warning, e.Message);

                                executionContext.TargetFileChange.FileManipulationValue = string.Empty;
                                executionContext.TargetFileChange.ReplacedValue = string.Empty;

                                result.FileManipulationErrors.Add(
                                    new FileManipulationError(FileManipulationErrorType.None,
                                        executionContext.TargetFilePath,
                                        executionContext.FileManipulationIdentifier,
                                        "An error occurred while converting history. Trying to reinstall option without previous installation data",
                                        MessageSeverity.Information
                                    )
                                );
                            }

                            // Re-checks the converted pair against an empty TargetFileChanges, so
                            // only the converted values decide whether a defect is logged.
                            var tempTargetFileChanges = new TargetFileChanges();
                            if (historyAnalyzer.GetHistoryState(executionContext, tempTargetFileChanges, historySchemaVersion, existingDataInHistory) ==
                                HistoryState.Defect)
                            {
                                var defectMessage =
                                    $"Converted legacy history defect. Trying to perform default action.\nPlease check the file {executionContext.TargetFilePath} for errors.";
                                actionUtilities.TryLog(context.Logger, MessageSeverity.Information, result.FileManipulationErrors,
                                    executionContext.TargetFilePath, executionContext.FileManipulationIdentifier, defectMessage);
                            }
                            break;
                        // A defect is only reported; the executor below still runs with whatever
                        // the pair contains.
                        case HistoryState.Defect:
                            var historyDefectMessage =
                                $"History defect. Trying to perform default action.\nPlease check the file {executionContext.TargetFilePath} for errors.";
                            actionUtilities.TryLog(context.Logger, MessageSeverity.Information, result.FileManipulationErrors,
                                executionContext.TargetFilePath, executionContext.FileManipulationIdentifier, historyDefectMessage);
                            break;
                    }

                    // call executor
                    var actionExecutionResult = executor.HandleAction(executionContext);
                    // Only for multi-file targets: files the executor changed keep a copy of their
                    // pair, files it left alone are noted as possible copies for the undo pass.
                    if (filesToManipulate.Count > 1)
                    {
                        if (actionExecutionResult.ManipulatedActions.Any())
                        {
                            copiedWildcardManipulationData.UndoneWildcardManipulationDatas.Add(
                                new UndoneWildcardManipulationData { ChangedValuePair = executionContext.TargetFileChange.Clone() }
                            );
                        }
                        else
                        {
                            copiedWildcardManipulationData.PotentiallyCopiedFiles.Add(fileToManipulate);
                        }
                    }
                    actionExecutionResults.Add(actionExecutionResult);
                    // DoNotExecute set by the executor skips both rewriting the action file and
                    // running the tool for this file.
                    if (actionExecutionResult.DoNotExecute == false)
                    {
                        // The action file on disk is overwritten with the executor's manipulated
                        // actions, which the tool then reads.
                        xchgFileInputActionSerializer.Serialize(actionExecutionResult.ManipulatedActions, actionFile);

                        // execute xchgtool
                        var isIniOrPsFile = string.Equals(Path.GetExtension(fileToManipulate).ToLowerInvariant(), ".ini", StringComparison.InvariantCultureIgnoreCase);

                        if (FeatureFlagManager.IsFeatureActive(FeatureFlags.CRDB00067735_ChangeVal_FM))
                        {
                            // With the flag on, only ChangeValue subactions on .ini targets get
                            // ChangeValueExecution; everything else gets NonExecution.
                            var execution = (isIniOrPsFile && subaction.Type == XchgInputActionType.ChangeValue ? XchgExecution.ChangeValueExecution : XchgExecution.NonExecution);
                            xchgToolExecutor.Execute(actionDirectory, action, logFilePath, fileToManipulate, execution);
                        }
                        else
                        {
                            // With the flag off, any .ini target gets a full Execution whatever
                            // the subaction type.
                            var execution = isIniOrPsFile ? XchgExecution.Execution : XchgExecution.NonExecution;
                            xchgToolExecutor.Execute(actionDirectory, action, logFilePath, fileToManipulate, execution);
                        }
                        // Multiple-match handling runs only when installing, after the tool has
                        // written the file.
                        if (isUndoMode == false)
                        {
                            if (FeatureFlagManager.IsFeatureActive(FeatureFlags.CRDB00067735_ChangeVal_FM))
                            {
                                // With the flag on, subactions that are not
                                // IniFileXchgFileInputAction are passed over; without it the next
                                // branch casts every subaction directly.
                                if (subaction is IniFileXchgFileInputAction inisubactionAction) 
                                { 
                                    HandleMultipleMatches(executionContext, inisubactionAction, targetFileChanges, fileManipulationIdentifier,
                                        fileToManipulate);
                                }
                            }
                            else
                            {
                                HandleMultipleMatches(executionContext, (IniFileXchgFileInputAction)subaction, targetFileChanges,
                                    fileManipulationIdentifier, fileToManipulate);
                            }
                        }
                    }
                }

                // After all files have seen this subaction, each file the executor left unchanged
                // is treated as a possible copy and given a chance to undo data recorded from the
                // changed files.
                if (isUndoMode)
                {
                    foreach (var potentiallyCopiedFilesToManipulate in copiedWildcardManipulationData.PotentiallyCopiedFiles)
                    {
                        var iniExecutionContext = new ActionExecutionDataContext
                        {
                            ActionIndex = (isUndoMode ? (maxActionIndex - actionIndex) : actionIndex)
                        };

                        iniExecutionContext.Action = subaction.Clone<IniFileXchgFileInputAction>();
                        iniExecutionContext.ManipulateMode = context.FileManipulationSettings.ManipulateMode;
                        // Here the absolute path is stored, unlike the main loop, which stores the
                        // history entry's relative path.
                        iniExecutionContext.TargetFilePath = potentiallyCopiedFilesToManipulate;
                        iniExecutionContext.FileManipulationIdentifier = fileManipulationIdentifier;
                        iniExecutionContext.TargetFileContent = File.ReadAllLines(potentiallyCopiedFilesToManipulate).ToList();
                        iniExecutionContext.ActionMarker = actionMarkerCreator.CreateActionMarker(iniExecutionContext);

                        iniExecutionContext.MaxActionsCount = inputActions.Count;
                        // No stored pair is given; the helper builds the change from the recorded
                        // undone data and the executor.
                        iniExecutionContext.TargetFileChange = null;

                        // Undo wildcard manipulation
                        var changedData =
                            CopiedWildcardManipulationHelper.GetUndoCopiedStarManipulationExecution(iniExecutionContext,
                                copiedWildcardManipulationData.UndoneWildcardManipulationDatas, executor);
                        // A null result means nothing to undo for this file, so neither history
                        // nor file is touched.
                        if (changedData != null)
                        {
                            var relativeFilePath = FileManipulationHistoryDiffer.GetRelativeTargetFilePath(context.FileManipulationSettings.WorkingDirectory,
                                potentiallyCopiedFilesToManipulate);
                            // The file's history is replaced by the single pair produced for this
                            // undo, discarding any entries it held.
                            GetTargetFileChanges(history, relativeFilePath, targetFileChangesResult).ChangedValues =
                                new List<ChangedValuePair> { changedData.TargetFileChange };

                            xchgFileInputActionSerializer.Serialize(changedData.ManipulatedActions, actionFile);

                            // execute xchgtool
                            var isIniFile = string.Equals(Path.GetExtension(potentiallyCopiedFilesToManipulate), ".ini",
                                StringComparison.InvariantCultureIgnoreCase);
                            // This path always uses Execution for .ini files, whatever the feature
                            // flag.
                            var execution = isIniFile ? XchgExecution.Execution : XchgExecution.NonExecution;
                            xchgToolExecutor.Execute(actionDirectory, action, logFilePath, potentiallyCopiedFilesToManipulate, execution);
                        }
                    }
                }
            }

            // delete legacy history
            DeleteLegacyHistory(filesToManipulate, history, targetFileChangesResult);

            // update result
            result.FileManipulationHistory = history;
            // result.FileManipulationHistory is the loaded history object itself, so entries
            // created during this call are appended to it here.
            result.FileManipulationHistory.FileDependentChanges.AddRange(targetFileChangesResult);
            // Errors from the executors are appended after errors recorded directly during history
            // conversion.
            result.FileManipulationErrors.AddRange(actionExecutionResults.SelectMany(entry => entry.FileManipulationErrors).ToArray());

            return result;
        }
        /// <summary>
        /// Drops, per target file, every pair without a schema version or with one below 2.0, so
        /// after an execution only entries in the current format remain.
        /// </summary>
        private void DeleteLegacyHistory(List<string> filesToManipulate, FileManipulationHistory history,
            List<TargetFileChanges> targetFileChangesResult)
        {
            foreach (var fileToManipulate in filesToManipulate)
            {
                var relativeTargetFilePath = FileManipulationHistoryDiffer.GetRelativeTargetFilePath(context.FileManipulationSettings.WorkingDirectory, fileToManipulate);
                // Uses the same lookup as the main loop, so entries changed there are the ones
                // trimmed here.
                var targetFileChange = GetTargetFileChanges(history, relativeTargetFilePath, targetFileChangesResult);

                // remove history entries with a lower FileManipulationSchemaVersion than the current history update
                targetFileChange.ChangedValues.RemoveAll(x => x.HistorySchemaVersion == null || new Version(x.HistorySchemaVersion) < historySchemaVersion);
            }
        }

        /// <summary>
        /// Runs only when the handler reports more than one match for the subaction in the written
        /// file; otherwise it returns without reading the file.
        /// </summary>
        private void HandleMultipleMatches(IActionExecutionDataContext executionContext, BaseXchgFileInputAction subaction,
            TargetFileChanges targetFileChanges, string fileManipulationIdentifier, string fileToManipulate)
        {
            if (multipleMatchesHandler.HasMultipleMatches(executionContext) == false)
            {
                return;
            }

            // Content is read again from disk because the xchg tool has rewritten the file since
            // the main context was filled.
            var multipleMatchesContext = new ActionExecutionDataContext
            {
                TargetFileChange = executionContext.TargetFileChange,
                Action = subaction.Clone<IniFileXchgFileInputAction>(),
                ManipulateMode = context.FileManipulationSettings.ManipulateMode,
                TargetFilePath = targetFileChanges.TargetFilePath,
                FileManipulationIdentifier = fileManipulationIdentifier,
                TargetFileContent = File.ReadAllLines(fileToManipulate).ToList(),
                ActionMarker = actionMarkerCreator.CreateActionMarker(executionContext)
            };
            // A non-null result is the full new file content and replaces the file; null leaves
            // the file as the tool wrote it.
            var result = multipleMatchesHandler.Handle(multipleMatchesContext);
            if (result != null)
            {
                File.WriteAllLines(fileToManipulate, result.ToArray());
            }
        }

        /// <summary>
        /// Returns the stored pair for the subaction, matched by name without regard to case;
        /// entries with an empty name never match.
        /// </summary>
        private ChangedValuePair GetExistingTargetFileChange(TargetFileChanges targetFileChanges, BaseXchgFileInputAction subaction,
            IActionExecutionDataContext executionContext)
        {
            var existingTargetFileChange =
                targetFileChanges.ChangedValues.FirstOrDefault(x => !string.IsNullOrEmpty(x.SubactionName) && x.SubactionName.Equals(subaction.ActionName, StringComparison.InvariantCultureIgnoreCase));
            if (existingTargetFileChange == null)
            {
                return null;
            }
            // A name reused for another subaction type makes the stored values meaningless, so the
            // pair is removed from the file's list and null is returned.
            if (existingTargetFileChange.XchgInputActionType != subaction.Type)
            {
                actionUtilities.TryLog(context.Logger, MessageSeverity.Debug, "Action type changed, deleting history of action {0}", subaction.ActionName);
                targetFileChanges.ChangedValues.Remove(existingTargetFileChange);
                return null;
            }
            return existingTargetFileChange;
        }

        /// <summary>
        /// Removes from filesToManipulate each file already listed in executedFiles; a null for
        /// either collection makes it a no-op.
        /// </summary>
        private static void RemoveExecutedFiles(ICollection<string> filesToManipulate, IEnumerable<string> executedFiles, ITargetFileResolver targetFileResolver)
        {
            if (filesToManipulate == null || executedFiles == null)
            {
                return;
            }
            foreach (var executedFile in executedFiles)
            {
                // because the target file could be a wildcard or a placeholder
                var resolvedExcecutedFile = targetFileResolver.ResolveAbsolutePath(executedFile);
                var fileToRemove = filesToManipulate.FirstOrDefault(f => f.Equals(resolvedExcecutedFile, StringComparison.InvariantCultureIgnoreCase));
                if (fileToRemove != null)
                {
                    // Only the first matching entry is removed for each executed file.
                    filesToManipulate.Remove(fileToRemove);
                }
            }
        }

        /// <summary>
        /// Returns the entry for a relative path, looking first in the loaded history, then in
        /// entries created during this call, and otherwise creating one that is added to
        /// targetFileChangesResult.
        /// </summary>
        private TargetFileChanges GetTargetFileChanges(FileManipulationHistory history, string relativeTargetFilePath, List<TargetFileChanges> targetFileChangesResult)
        {
            // check in history
            var targetFileChange =
                history.FileDependentChanges.FirstOrDefault(x => x.TargetFilePath.Equals(relativeTargetFilePath));

            // History entries are matched with a case-sensitive comparison of the relative path,
            // unlike the file comparisons elsewhere in this class.
            if (targetFileChange != null)
            {
                return targetFileChange;
            }

            // check in result
            if (targetFileChangesResult.Any())
            {
                targetFileChange =
                    targetFileChangesResult.FirstOrDefault(x => x.TargetFilePath.Equals(relativeTargetFilePath));

                if (targetFileChange != null)
                {
                    return targetFileChange;
                }
            }

            // create new
            targetFileChange = new TargetFileChanges
            {
                TargetFilePath = relativeTargetFilePath,
            };
            // Registering the new entry here lets later subactions and DeleteLegacyHistory find
            // the same instance instead of creating another.
            targetFileChangesResult.Add(targetFileChange);
            return targetFileChange;
        }

        private readonly FileManipulationDataContext context;
        private readonly ICollection<IXchgFileActionHistoryManager> executors;
        private readonly FileManipulationExecution fileManipulationExecution;
        private readonly IActionMarkerCreator actionMarkerCreator;
        private readonly IHistoryAnalyzer historyAnalyzer;
        private readonly ILegacyHistoryHandler legacyHistoryHandler;
        private readonly IMultipleMatchesHandler multipleMatchesHandler;
        private readonly IActionUtilities actionUtilities;
        private readonly IFileManipulationHistoryReader fileManipulationHistoryReader;
        private readonly IFileManipulationPathResolver fileManipulationPathResolver;
        /// <summary>
        /// Stamped on every new pair, handed to the history analyzer, and used as the cutoff below
        /// which DeleteLegacyHistory removes pairs; "1.0" is removed, "2.0" is kept.
        /// </summary>
        private readonly System.Version historySchemaVersion = new System.Version(2, 0);
        private readonly IXchgFileInputActionSerializer xchgFileInputActionSerializer;
    }
}
