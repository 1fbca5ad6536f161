/*
 * Handles Insert actions in two modes. On installation it validates the action, reuses stored text
 * when there is exactly one history entry, wraps new text in fold/endfold markers, and queues the
 * action. On undo it finds each marked block in the target file and queues a Cut action for it.
 * History is a serialized list of BaseHistoryContainer written into
 * TargetFileChange.FileManipulationValue, and GetHistoryValues is given that same TargetFileChange
 * on the next run. Undo only acts on entries that installation flagged HasBeenExecutedOnInstall,
 * so installation must have saved history before an undo can remove anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.ActionExecutors
{
    public class InsertActionHistoryManager : IXchgFileActionHistoryManager
    {
        private readonly IActionMarkerCreator actionMarkerCreator;
        private readonly IActionUtilities actionUtilities;
        private readonly ILogger logger;

        /// <summary>
        /// Only logger is checked for null; the utilities and the marker creator are stored as
        /// passed.
        /// </summary>
        public InsertActionHistoryManager(IActionUtilities actionUtilities, [NotNull] ILogger logger, IActionMarkerCreator actionMarkerCreator)
        {
            if (logger == null)
                throw new ArgumentNullException("logger");
            this.actionUtilities = actionUtilities;
            this.logger = logger;
            this.actionMarkerCreator = actionMarkerCreator;
        }

        public bool CanHandleActionType(XchgInputActionType type)
        {
            return type.Equals(XchgInputActionType.Insert);
        }

        /// <summary>
        /// The result shares the context's TargetFileChange, so history written through dataContext
        /// is what the caller sees on the result. Any mode other than the two handled returns a
        /// result with no manipulated actions.
        /// </summary>
        public ActionExecutionResult HandleAction(IActionExecutionDataContext dataContext)
        {
            var result = new ActionExecutionResult();
            result.TargetFileChange = dataContext.TargetFileChange;
            switch (dataContext.ManipulateMode)
            {
                case ManipulateMode.Installation:
                    Installation(dataContext, result);
                    break;
                case ManipulateMode.UndoFromHistory:
                    Uninstall(dataContext, result);
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Replaces the whole stored history with the given list; Uninstall uses this to keep only
        /// the entries whose blocks it found again.
        /// </summary>
        private static void SaveHistory(IActionExecutionDataContext dataContext, List<BaseHistoryContainer> historyValue)
        {
            var historyString = DataContractSerializerHelper.SerializeToString(historyValue);
            dataContext.TargetFileChange.FileManipulationValue = historyString;
        }

        /// <summary>
        /// A single container is still wrapped in a one-element list, so install and uninstall
        /// store the same list format.
        /// </summary>
        private static void SaveHistory(IActionExecutionDataContext dataContext, BaseHistoryContainer historyValue)
        {
            var historyString = DataContractSerializerHelper.SerializeToString(new List<BaseHistoryContainer> { historyValue });
            dataContext.TargetFileChange.FileManipulationValue = historyString;
        }

        /// <summary>
        /// Only an explicit true for ErrorsAsWarnings lowers the severity; null or false gives
        /// Error.
        /// </summary>
        private static MessageSeverity GetMessageSeverity(IActionExecutionDataContext dataContext)
        {
            if (!dataContext.Action.ErrorsAsWarnings.HasValue || !dataContext.Action.ErrorsAsWarnings.Value)
            {
                return MessageSeverity.Error;
            }

            return MessageSeverity.Warning;
        }

        /// <summary>
        /// History is read first, so text saved by an earlier install can replace the action's What
        /// content in PrepareAction.
        /// </summary>
        private void Installation(IActionExecutionDataContext dataContext, IActionExecutionResult result)
        {
            var insertHistoryValues = this.actionUtilities.GetHistoryValues<BaseHistoryContainer>(dataContext.TargetFileChange);
            PrepareAction(dataContext, result, insertHistoryValues);
        }

        /// <summary>
        /// The Cut action's single start and end lines are the block's fold and endfold markers;
        /// the caller supplies a name with an index appended to keep names distinct.
        /// </summary>
        private IniFileXchgFileInputAction InvertInsertToCut(string actionName, ActionMarker actionMarker)
        {
            var iniFileXchgFileInputAction = new IniFileXchgFileInputAction
            {
                Type = XchgInputActionType.Cut,
                ActionName = actionName,
                Starts = { actionMarker.Fold },
                Ends = { actionMarker.Endfold },
            };

            return iniFileXchgFileInputAction;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. Missing anchors are always logged as
        /// Error, while the two What checks use the severity from GetMessageSeverity.
        /// </summary>
        private bool IsActionValid(IActionExecutionDataContext dataContext, IActionExecutionResult result)
        {
            var action = dataContext.Action as IniFileXchgFileInputAction;
            if (action == null)
            {
                return false;
            }

            // All is true on an empty collection, so an action with no Afters and no Befores, or
            // only null or empty entries, fails here.
            if (action.Afters.All(string.IsNullOrEmpty) && action.Befores.All(string.IsNullOrEmpty))
            {
                // 1. Prüfung, ob Afters und Befores beide leer sind
                var messageText = Resources.FileManipulationBeforeAfterNotFound.FormatInvariant(dataContext.Action.ActionName);
                this.actionUtilities.TryLog(this.logger, MessageSeverity.Error, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, messageText);
                return false;
            }

            var messageSeverity = GetMessageSeverity(dataContext);

            // 2. Prüfung, ob What.FileContent null ist
            if (string.IsNullOrEmpty(action.What) || action.WhatFileContent == null)
            {
                var messageText = Resources.FileManipulationWhatFileNotSpecified.FormatInvariant(dataContext.Action.ActionName);
                this.actionUtilities.TryLog(this.logger, messageSeverity, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, messageText);
                return false;
            }

            // 3. Prüfung, ob What.FileContent leer ist
            if (action.WhatFileContent.Equals(string.Empty))
            {
                var messageText = Resources.FileManipulationWhatFileEmpty.FormatInvariant(action.What, dataContext.Action.ActionName);
                this.actionUtilities.TryLog(this.logger, messageSeverity, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, messageText);
                return false;
            }

            return true;
        }

        private void PrepareAction(IActionExecutionDataContext dataContext, IActionExecutionResult result, IList<BaseHistoryContainer> insertHistoryValues)
        {
            var currentAction = dataContext.Action as IniFileXchgFileInputAction;
            if (currentAction == null)
            {
                return;
            }

            // An invalid action gets a fresh container, so any stored history is replaced by one
            // entry marked not executed, which Uninstall later skips.
            var historyContainer = new BaseHistoryContainer();
            if (!IsActionValid(dataContext, result))
            {
                historyContainer.HasBeenExecutedOnInstall = false;
                result.DoNotExecute = true;
                SaveHistory(dataContext, historyContainer);
                return;
            }

            var whatFromHistory = false;
            // Stored text is reused only with exactly one entry; with zero or several entries the
            // fresh container and the action's own text are used.
            if (insertHistoryValues.Any() && insertHistoryValues.Count == 1)
            {
                historyContainer = insertHistoryValues[0];
                // An entry without text leaves whatFromHistory false, so the action's text gets
                // new markers below.
                if (historyContainer.HistoryValue != null)
                {
                    currentAction.WhatFileContent = historyContainer.HistoryValue;
                    whatFromHistory = true;
                }
            }

            var matchingPositions = this.actionUtilities.GetMultipleMatches(dataContext.TargetFileContent, currentAction.Afters, currentAction.Befores);
            // No anchor position found means nothing is inserted; history is saved as not executed
            // so undo ignores it.
            if (matchingPositions == null || matchingPositions.Count < 1)
            {
                historyContainer.HasBeenExecutedOnInstall = false;
                result.DoNotExecute = true;

                var messageText = Resources.FileManipulationPositionBlockToInsertNotFound.FormatInvariant(dataContext.Action.ActionName);
                var messageSeverity = GetMessageSeverity(dataContext);
                this.actionUtilities.TryLog(this.logger, messageSeverity, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, messageText);
                SaveHistory(dataContext, historyContainer);
                return;
            }

            var originalWhatContent = currentAction.WhatFileContent;
            // The markers are added before the text is stored, so the history holds exactly the
            // lines that will be written and later searched for on uninstall. Text taken from
            // history already carries its markers.
            var newValueString = whatFromHistory ? originalWhatContent : this.actionUtilities.AddMarkerToWhatFileContent(dataContext.ActionMarker, originalWhatContent);
            historyContainer.HistoryValue = newValueString;
            // Reused entries keep their original markers, so undo searches for the markers
            // actually written earlier; new entries take the current ActionMarker's fold and
            // endfold.
            historyContainer.BeginMarker = historyContainer.BeginMarker ?? dataContext.ActionMarker.Fold;
            historyContainer.EndMarker = historyContainer.EndMarker ?? dataContext.ActionMarker.Endfold;
            // What becomes a new random GUID string, and WhatFileContent becomes the marked text
            // that the queued action carries.
            currentAction.What = Guid.NewGuid().ToString();
            currentAction.WhatFileContent = newValueString;
            historyContainer.HasBeenExecutedOnInstall = true;
            result.ManipulatedActions.Add(dataContext.Action);

            // With several history entries or several matches the action is still queued, but
            // history is not saved and FileManipulationValue keeps its prior value. For example,
            // three matching positions add the action and leave history unchanged.
            if (insertHistoryValues.Count > 1 || matchingPositions.Count > 1)
            {
                return;
            }

            SaveHistory(dataContext, historyContainer);
        }

        /// <summary>
        /// Without history nothing is queued and the stored history is left untouched.
        /// </summary>
        private void Uninstall(IActionExecutionDataContext dataContext, IActionExecutionResult result)
        {
            var insertHistoryValues = this.actionUtilities.GetHistoryValues<BaseHistoryContainer>(dataContext.TargetFileChange);
            if (!insertHistoryValues.Any())
            {
                return;
            }

            var invertedHistoryChanges = new List<BaseHistoryContainer>();
            for (var i = 0; i < insertHistoryValues.Count; i++)
            {
                var historyValue = insertHistoryValues[i];
                // Entries never executed on install are skipped and also dropped from the history
                // saved at the end.
                if (historyValue.HasBeenExecutedOnInstall)
                {
                    // The marker is rebuilt from the stored begin and end markers, so the search
                    // does not depend on the current ActionMarker.
                    var actionMarker = this.actionMarkerCreator.CreateCustomActionMarker(historyValue.BeginMarker, historyValue.EndMarker, string.Empty);
                    var currentFileBlock = new List<string>(this.actionUtilities.GetTargetFileBlock(actionMarker, dataContext.TargetFileContent, false));
                    // A missing block is only a warning, whatever ErrorsAsWarnings says, and that
                    // entry is left out of the saved history.
                    if (!currentFileBlock.Any())
                    {
                        var messageText = Resources.FileManipulationBlockToUndoNotFoundUninstallation.FormatInvariant(dataContext.Action.ActionName);
                        this.actionUtilities.TryLog(this.logger, MessageSeverity.Warning, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, messageText);
                        continue;
                    }

                    var historyBlock = string.Join(Environment.NewLine, currentFileBlock.ToArray());
                    // The block as it now stands in the file becomes the entry's text, so a later
                    // install with this single entry reinserts it unchanged.
                    historyValue.HistoryValue = historyBlock;
                    // The index counts every history entry, including skipped ones. For example,
                    // action "AddPath" with its block at i = 2 yields a Cut named "AddPath2".
                    var inverseActionName = string.Format("{0}{1}", dataContext.Action.ActionName, i);
                    var inversedInsertAction = this.InvertInsertToCut(inverseActionName, actionMarker);
                    result.ManipulatedActions.Add(inversedInsertAction);
                    invertedHistoryChanges.Add(historyValue);
                }
            }

            // The saved history holds only entries whose blocks were found and queued for cutting.
            SaveHistory(dataContext, invertedHistoryChanges);
        }
    }
}
