/*
 * Runs Replace actions on a target file's lines and keeps their undo history in the change
 * record's FileManipulationValue, as a serialized list of BaseHistoryContainer. On install, it
 * finds every block between the action's start and end strings and records each match's original
 * text under begin and end markers. It then returns the action with marker-wrapped content for
 * execution. On undo, it reads that history back and builds one Replace action per entry to
 * restore the original text between the recorded markers. It also saves the currently installed
 * text as that entry's HistoryValue. Validation runs first for both modes, and problems are logged
 * into the result's error list.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.ActionExecutors
{
    public class ReplaceActionHistoryManager : IXchgFileActionHistoryManager
    {
        private readonly IActionMarkerCreator actionMarkerCreator;

        private readonly IActionUtilities actionUtilities;

        private readonly ILogger logger;
        /// <summary>
        /// Only the logger is checked for null; the other two collaborators are stored exactly as
        /// given.
        /// </summary>
        public ReplaceActionHistoryManager(IActionUtilities actionUtilities, IActionMarkerCreator actionMarkerCreator, [NotNull]ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.actionUtilities = actionUtilities;
            this.actionMarkerCreator = actionMarkerCreator;
            this.logger = logger;
        }
        public bool CanHandleActionType(XchgFileInputActionData.XchgInputActionType type)
        {
            return XchgFileInputActionData.XchgInputActionType.Replace == type;
        }

        public ActionExecutionResult HandleAction(IActionExecutionDataContext dataContext)
        {
            // The result starts out with the context's TargetFileChange. Install writes its
            // history through the result, and undo writes it through the context.
            var result = new ActionExecutionResult {TargetFileChange = dataContext.TargetFileChange};
            // Validation requires an IniFileXchgFileInputAction in both modes, so an undo whose
            // action has any other type returns the empty result.
            if (!IsActionValid(dataContext, result))
            {
                return result;
            }

            switch (dataContext.ManipulateMode)
            {
                case ManipulateMode.Installation:
                    result = Installation(dataContext, result);
                    break;
                case ManipulateMode.UndoFromHistory:
                    result = Uninstallation(dataContext, result);
                    break;
                // Any other mode is logged as an error, and the result is returned with no
                // manipulated actions.
                default:
                    actionUtilities.TryLog(logger, MessageSeverity.Error, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationExecutorCalledWithWrongManipulationMode.FormatInvariant(dataContext.Action.ActionName));
                    break;
            }

            return result;
        }

        /// <summary>
        /// When exactly one history entry exists and it holds a HistoryValue, as undo writes it,
        /// that value replaces the action's content. Reinstalling therefore puts back the text the
        /// block held at undo time. The single match becomes the new ValueBeforeInstallation under
        /// the unindexed markers, and the old HistoryValue isn't carried into the fresh container.
        /// </summary>
        private static BaseHistoryContainer HandleSingleMatch(IActionExecutionDataContext dataContext, IniFileXchgFileInputAction action, IList<BaseHistoryContainer> histories, IList<string> matches)
        {
            if (histories.Count == 1 && histories[0].HistoryValue != null)
            {
                action.WhatFileContent = histories[0].HistoryValue;
            }

            var origin = matches[0];
            return  new BaseHistoryContainer {BeginMarker = dataContext.ActionMarker.Fold, EndMarker = dataContext.ActionMarker.Endfold, HasBeenExecutedOnInstall = true, ValueBeforeInstallation = origin };
        }

        /// <summary>
        /// Returns the stored history list. When nothing is stored, or the stored text fails to
        /// deserialize, it returns an empty list instead. A deserialize failure is also logged as
        /// an error, so a corrupt record behaves like an empty history.
        /// </summary>
        private List<BaseHistoryContainer> GetReplaceHistoryValues(IActionExecutionDataContext dataContext, IActionExecutionResult result)
        {
            var histories = new List<BaseHistoryContainer>();
            if (string.IsNullOrEmpty(dataContext.TargetFileChange.FileManipulationValue))
            {
                return new List<BaseHistoryContainer>();
            }

            try
            {
                histories.AddRange(DataContractSerializerHelper.DeserializeFromString<List<BaseHistoryContainer>>(dataContext.TargetFileChange.FileManipulationValue));
            }
            catch (Exception deserializeException)
            {
                actionUtilities.TryLog(logger, MessageSeverity.Error, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationHistoryDeserializeError.FormatInvariant(dataContext.Action.ActionName, deserializeException.Message));
            }

            return histories;
        }

        /// <summary>
        /// Pairs each match with the stored entry at the same index, keeping that entry's markers
        /// and HistoryValue. When no entry exists at an index, it creates a new container with
        /// markers indexed from 1. For example, three matches with one stored entry reuse that
        /// entry for the first match and get markers indexed 2 and 3 for the others. Entries beyond
        /// the match count are dropped.
        /// </summary>
        private IEnumerable<BaseHistoryContainer> HandleMultipleMatches(IActionExecutionDataContext dataContext, IList<string> matches, IList<BaseHistoryContainer> histories)
        {

            var tmpHistories = new List<BaseHistoryContainer>();
            for (var index = 0; index < matches.Count; index++)
            {
                var match = matches[index];
                var historyContainer = (histories.Count - 1 >= index) ? histories[index] : null;

                if (historyContainer == null)
                {
                    var indexedActionMarker = actionMarkerCreator.CreateIndexedActionMarker(dataContext.ActionMarker, index + 1);
                    historyContainer = new BaseHistoryContainer { BeginMarker = indexedActionMarker.Fold, EndMarker = indexedActionMarker.Endfold };
                }

                historyContainer.HasBeenExecutedOnInstall = true;
                historyContainer.ValueBeforeInstallation = match;
                tmpHistories.Add(historyContainer);
            }

            return tmpHistories;
        }

        /// <summary>
        /// ErrorsAsWarnings takes precedence over the mode: it marks the result as not to be
        /// executed and logs only a warning. Otherwise a mode-specific error is logged, and
        /// DoNotExecute stays false.
        /// </summary>
        private ActionExecutionResult HandleNoMatch(IActionExecutionDataContext dataContext, ActionExecutionResult result, IniFileXchgFileInputAction action)
        {
            if (action.ErrorsAsWarnings.HasValue && action.ErrorsAsWarnings.Value)
            {
                result.DoNotExecute = true;
                var warningMessage = Resources.FileManipulationPositionBlockToReplaceNotFoundErrorsAsWarnings.FormatInvariant(action.ActionName);
                actionUtilities.TryLog(logger, MessageSeverity.Warning, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, warningMessage);
            }
            else if (dataContext.ManipulateMode == ManipulateMode.Installation)
            {
                var error = Resources.FileManipulationPositionBlockToReplaceNotFound.FormatInvariant(action.ActionName);
                actionUtilities.TryLog(logger, MessageSeverity.Error, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, error);
            }
            else if (dataContext.ManipulateMode == ManipulateMode.UndoFromHistory)
            {
                var uninstallError = Resources.FileManipulationBlockToUndoNotFoundUninstallation.FormatInvariant(action.ActionName);
                actionUtilities.TryLog(logger, MessageSeverity.Error, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, uninstallError);
            }

            return result;
        }

        private ActionExecutionResult Installation(IActionExecutionDataContext dataContext, ActionExecutionResult result)
        {
            var action = dataContext.Action as IniFileXchgFileInputAction;
            if (action == null)
            {
                return result;
            }

            // Collects the text of every block that lies between the action's start and end
            // strings in the current file lines.
            var matches = actionUtilities.GetMultipleMatches(dataContext.TargetFileContent, action.Starts, action.Ends);
            if (matches == null || matches.Count < 1)
            {
                return HandleNoMatch(dataContext, result, action);
            }
            var histories = GetReplaceHistoryValues(dataContext, result);
            var tmpHistories = new List<BaseHistoryContainer>();
            if (matches.Count > 1)
            {
                tmpHistories.AddRange(HandleMultipleMatches(dataContext, matches, histories));
            }
            else
            {
                tmpHistories.Add(HandleSingleMatch(dataContext, action, histories, matches));
            }

            //manipulate the WhatFileContent with markers at the end
            var manipulatedWhatContent = actionUtilities.AddMarkerToWhatFileContent(dataContext.ActionMarker, action.WhatFileContent);
            action.WhatFileContent = manipulatedWhatContent;

            // The newly built list overwrites whatever history was stored before, so the record
            // follows the matches just found.
            var serializedHistory = DataContractSerializerHelper.SerializeToString(tmpHistories);
            result.TargetFileChange.FileManipulationValue = serializedHistory;

            // The manipulated action gets a fresh GUID-based file name in place of its original
            // What.
            action.What = $"{Guid.NewGuid()}.txt";
            result.ManipulatedActions.Add(action);
            return result;
        }

        /// <summary>
        /// A non-Ini action fails without logging; every other check logs before failing. All
        /// returns true on an empty sequence, so Starts or Ends with no entries, or with only empty
        /// ones, fail. An empty WhatFileContent is logged as a warning when ErrorsAsWarnings is
        /// set, but it still fails validation.
        /// </summary>
        private bool IsActionValid(IActionExecutionDataContext dataContext, IActionExecutionResult result)
        {
            var action = dataContext.Action as IniFileXchgFileInputAction;
            if (action == null)
            {
                return false;
            }

            if (action.Starts.All(string.IsNullOrEmpty) || action.Ends.All(string.IsNullOrEmpty))
            {
                actionUtilities.TryLog(logger, MessageSeverity.Error, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationStartEndNotFound.FormatInvariant(action.ActionName));
                return false;
            }

            if (string.IsNullOrEmpty(action.What))
            {
                actionUtilities.TryLog(logger, MessageSeverity.Error, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationWhatFileNotSpecified.FormatInvariant(action.What, action.ActionName));
                return false;
            }

            if (string.IsNullOrEmpty(action.WhatFileContent))
            {
                var errorSeverity = action.ErrorsAsWarnings.HasValue && action.ErrorsAsWarnings.Value ? MessageSeverity.Warning : MessageSeverity.Error;
                actionUtilities.TryLog(logger, errorSeverity, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationWhatFileEmpty.FormatInvariant(action.What, action.ActionName));
                return false;
            }

            return true;
        }

        private ActionExecutionResult Uninstallation(IActionExecutionDataContext dataContext, ActionExecutionResult result)
        {
            var histories = GetReplaceHistoryValues(dataContext, result);
            // With no recorded history there is nothing to restore, so this case is only a
            // warning.
            if (!histories.Any())
            {
                actionUtilities.TryLog(logger, MessageSeverity.Warning, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationReplaceBlockToRecoverInHistoryNotFound.FormatInvariant(dataContext.Action.ActionName));
                return result;
            }

            var histories2 = new List<BaseHistoryContainer>();
            for (var i = 0; i < histories.Count; i++)
            {
                var history = histories[i];
                // Each entry gets its own action, named by appending the entry index; a base name
                // Patch gives Patch0, Patch1 and so on. Its start and end are the recorded
                // markers, and its content is the text from before installation.
                var action = new IniFileXchgFileInputAction
                {
                    Type = XchgFileInputActionData.XchgInputActionType.Replace,
                    ActionName = $"{dataContext.Action.ActionName}{i}"
                };
                // The removed marker is left empty, because only Fold and Endfold are used below.
                var actionMarker = actionMarkerCreator.CreateCustomActionMarker(history.BeginMarker, history.EndMarker, string.Empty);

                action.Starts.Add(actionMarker.Fold);
                action.Ends.Add(actionMarker.Endfold);
                action.WhatFileContent = history.ValueBeforeInstallation;
                action.What = $"{Guid.NewGuid()}.txt";
                var match = actionUtilities.GetTargetFileBlock(actionMarker, dataContext.TargetFileContent, false).ToList();
                if (!match.Any())
                {
                    // A missing recorded block is reported and kept in the history, and the
                    // remaining histories are still restored.
                    HandleNoMatch(dataContext, result, action);
                    histories2.Add(history);
                    continue;
                }

                result.ManipulatedActions.Add(action);
                // The installed lines are joined with the platform newline and kept as
                // HistoryValue, which the single-match install path later reuses as its content.
                var historyValue = string.Join(Environment.NewLine, match.ToArray());
                history.HistoryValue = historyValue;
                histories2.Add(history);
            }

            // Every entry is written back, matched or not, so the history keeps its length after
            // an undo.
            var serializableHistory = DataContractSerializerHelper.SerializeToString(histories2);
            dataContext.TargetFileChange.FileManipulationValue = serializableHistory;
            return result;
        }
    }

}
