/*
 * Handles target files in which an action's block occurs more than once. HasMultipleMatches asks
 * IActionUtilities for matches of the action's anchor lines: Afters/Befores for Insert,
 * Starts/Ends for Cut and Replace. Only INI actions can report true. Handle rewrites the target
 * content so that each Fold, Endfold and RemovedMarker line carries an indexed marker from
 * IActionMarkerCreator. For Insert and Replace it also reconciles the stored history with those
 * indexed blocks and writes the serialized history back into the context's TargetFileChange. Cut
 * only renumbers markers.
 */
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.CoreUtil.IO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
    public class MultipleMatchesHandler : IMultipleMatchesHandler
    {
        public MultipleMatchesHandler(IActionUtilities actionUtilities, IActionMarkerCreator actionMarkerCreator)
        {
            this.actionUtilities = actionUtilities;
            this.actionMarkerCreator = actionMarkerCreator;
        }

        /// <summary>
        /// Returns the new target file lines, or null for action types other than Insert, Cut and
        /// Replace.
        /// </summary>
        public List<string> Handle(IActionExecutionDataContext actionExecutionDataContext)
        {
            switch (actionExecutionDataContext.Action.Type)
            {
                case XchgInputActionType.Insert:
                    // The existing history containers are read from the context's
                    // TargetFileChange. RestoreHistoryForIndices adds to this list and stores it
                    // back.
                    List<BaseHistoryContainer> insertHistoryValues = actionUtilities.GetHistoryValues<BaseHistoryContainer>(actionExecutionDataContext.TargetFileChange);
                    return RestoreHistoryForIndices(actionExecutionDataContext, insertHistoryValues);
                case XchgInputActionType.Cut:
                    // Cut renumbers the markers but leaves the stored history untouched.
                    return AddIndicesToManipulationMarkers(actionExecutionDataContext).NewTargetFileContent;
                case XchgInputActionType.Replace:
                    List<BaseHistoryContainer> replaceHistoryValues = actionUtilities.GetHistoryValues<BaseHistoryContainer>(actionExecutionDataContext.TargetFileChange);
                    return RestoreHistoryForIndices(actionExecutionDataContext, replaceHistoryValues);
            }
            return null;
        }

        public bool HasMultipleMatches(IActionExecutionDataContext actionExecutionDataContext)
        {
            IniFileXchgFileInputAction iniFileXchgFileInputAction = actionExecutionDataContext.Action as IniFileXchgFileInputAction;

            // A non-INI action never counts as having multiple matches.
            if (iniFileXchgFileInputAction == null)
                return false;

            List<string> result;
            switch (actionExecutionDataContext.Action.Type)
            {
                case XchgInputActionType.Insert:
                    result = actionUtilities.GetMultipleMatches(actionExecutionDataContext.TargetFileContent,
                        iniFileXchgFileInputAction.Afters,
                        iniFileXchgFileInputAction.Befores);
                    // Two or more matches are needed. A null result or a single match gives false.
                    return result != null && result.Count > 1;
                case XchgInputActionType.Cut:
                case XchgInputActionType.Replace:
                    result = actionUtilities.GetMultipleMatches(actionExecutionDataContext.TargetFileContent,
                        iniFileXchgFileInputAction.Starts,
                        iniFileXchgFileInputAction.Ends);
                    return result != null && result.Count > 1;
            }

            return false;
        }

        private OccurrenceResultContainer AddIndicesToManipulationMarkers(IActionExecutionDataContext actionExecutionDataContext)
        {
            OccurrenceResultContainer occurrenceResultContainer = new OccurrenceResultContainer();
            // ToList builds a new list, so the marker replacements below do not change the
            // context's TargetFileContent.
            List<string> targetFileContent = actionExecutionDataContext.TargetFileContent.ToList();
            List<IndexedManipulationValue> indexedManipulationValues = new List<IndexedManipulationValue>();

            // Fold and RemovedMarker lines each start a new occurrence and raise the index.
            // Endfold reuses the current index, so it pairs with the Fold before it. For Fold, a,
            // Endfold, Fold, b, Endfold the markers become 1, 1, 2, 2. An Endfold before any Fold
            // gets index 0.
            int index = 0;

            for (int currentLineIndex = 0; currentLineIndex < targetFileContent.Count; currentLineIndex++)
            {
                // The normalized text comes from the original line, so a line already replaced in
                // one test is still checked against the other markers by its original text.
                string normalizedFileLine = targetFileContent[currentLineIndex].Replace(" ", string.Empty);

                // Lines and markers are compared with all spaces removed and without regard to
                // case. So "[ Fold ]" matches "[fold]".
                if (normalizedFileLine.Equals(actionExecutionDataContext.ActionMarker.Fold.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase))
                {
                    index++;
                    var indexedActionMarker = actionMarkerCreator.CreateIndexedActionMarker(actionExecutionDataContext.ActionMarker, index);
                    var indexedManipulation = new IndexedManipulationValue() { Index = index, UsedActionMarker = indexedActionMarker };
                    indexedManipulationValues.Add(indexedManipulation);
                    targetFileContent[currentLineIndex] = indexedActionMarker.Fold;
                }

                if (normalizedFileLine.Equals(actionExecutionDataContext.ActionMarker.Endfold.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase))
                {
                    var indexedActionMarker = actionMarkerCreator.CreateIndexedActionMarker(actionExecutionDataContext.ActionMarker, index);
                    targetFileContent[currentLineIndex] = indexedActionMarker.Endfold;
                }

                // A RemovedMarker is recorded as its own occurrence, with no Endfold partner.
                if (normalizedFileLine.Equals(actionExecutionDataContext.ActionMarker.RemovedMarker.Replace(" ", string.Empty), StringComparison.InvariantCultureIgnoreCase))
                {
                    index++;
                    var indexedActionMarker = actionMarkerCreator.CreateIndexedActionMarker(actionExecutionDataContext.ActionMarker, index);
                    var indexedManipulation = new IndexedManipulationValue() { Index = index, UsedActionMarker = indexedActionMarker };
                    indexedManipulationValues.Add(indexedManipulation);
                    targetFileContent[currentLineIndex] = indexedActionMarker.RemovedMarker;
                }
            }

            occurrenceResultContainer.IndexedManipulationValues = indexedManipulationValues;
            occurrenceResultContainer.NewTargetFileContent = targetFileContent;

            return occurrenceResultContainer;
        }

        /// <summary>
        /// Works on a single joined string of the renumbered file. It adds to insertHistoryValues
        /// in place and replaces the context's FileManipulationValue with the serialized result.
        /// </summary>
        private List<string> RestoreHistoryForIndices(IActionExecutionDataContext actionExecutionDataContext, List<BaseHistoryContainer> insertHistoryValues)
        {
            var occurrenceResultContainer = AddIndicesToManipulationMarkers(actionExecutionDataContext);
            // Joining the lines lets a whole block be swapped with one string Replace. The result
            // is split again on both Environment.NewLine and "\n".
            var newTargetFile = String.Join(Environment.NewLine, occurrenceResultContainer.NewTargetFileContent.ToArray());

            foreach (var indexedManipulationValue in occurrenceResultContainer.IndexedManipulationValues)
            {
                // History containers are matched by exact, case-sensitive equality of their
                // BeginMarker with the indexed Fold marker.
                var historyContainer =
                    insertHistoryValues.FirstOrDefault(x => x.BeginMarker.Equals(indexedManipulationValue.UsedActionMarker.Fold));
                if (historyContainer == null)
                {
                    // current manipulation has no history container (missing history). ADD IT to the history container with the current value
                    List<string> currentBlock = actionUtilities.GetTargetFileBlock(indexedManipulationValue.UsedActionMarker,
                        new List<string>(newTargetFile.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None)), false).ToList();
                    // When the current block yields no lines, the indexed entry's own Value is
                    // stored instead.
                    string currentBlockValue = currentBlock.Any()
                        ? String.Join(Environment.NewLine, currentBlock.ToArray())
                        : indexedManipulationValue.Value;
                    var missingManipulationContainer = new BaseHistoryContainer()
                    {
                        BeginMarker = indexedManipulationValue.UsedActionMarker.Fold,
                        EndMarker = indexedManipulationValue.UsedActionMarker.Endfold,
                        HistoryValue = currentBlockValue,
                        HasBeenExecutedOnInstall = true
                    };
                    // Adding a container raises insertHistoryValues.Count, which changes the count
                    // comparison below for later occurrences. For example, with 3 occurrences and
                    // 2 containers for indices 1 and 2, occurrences 1 and 2 see 3 against 2 and
                    // are not restored. Occurrence 3 then adds a container.
                    insertHistoryValues.Add(missingManipulationContainer);
                    continue;
                }

                // Stored values are restored only when there is one container per occurrence and
                // the stored value is not empty.
                if (occurrenceResultContainer.IndexedManipulationValues.Count == insertHistoryValues.Count &&
                    !string.IsNullOrEmpty(historyContainer.HistoryValue))
                {
                    // number of history entries equals number of duplicates --> restore the value of the correct manipulation block
                    List<string> currentTargetFileContents = new List<string>(newTargetFile.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None));
                    List<string> contentWithAddedIndexedMarkers = actionUtilities.GetTargetFileBlock(indexedManipulationValue.UsedActionMarker, currentTargetFileContents, false).ToList();

                    if (contentWithAddedIndexedMarkers.Any())
                    {
                        // The marker is rebuilt from the stored begin and end markers, so the
                        // restored block carries the markers that were saved with the history.
                        var currentMarker = actionMarkerCreator.CreateCustomActionMarker(historyContainer.BeginMarker,
                            historyContainer.EndMarker, string.Empty);

                        string newValueWithMarker = actionUtilities.AddMarkerToWhatFileContent(currentMarker, historyContainer.HistoryValue);
                        // String.Replace swaps every occurrence of the joined block text for the
                        // stored value wrapped in its markers.
                        newTargetFile = newTargetFile.Replace(String.Join(Environment.NewLine, contentWithAddedIndexedMarkers.ToArray()), newValueWithMarker);
                    }
                }
            }

            // The history is written back even when nothing was added or restored. Callers see the
            // change through the context.
            string historyValuesAsString = DataContractSerializerHelper.SerializeToString(insertHistoryValues);
            actionExecutionDataContext.TargetFileChange.FileManipulationValue = historyValuesAsString;
            
            return new List<string>(newTargetFile.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None));
        }

        /// <summary>
        /// Carries the renumbered file lines together with one entry per occurrence, each holding
        /// its index and indexed marker.
        /// </summary>
        private class OccurrenceResultContainer
        {
            public List<IndexedManipulationValue> IndexedManipulationValues { get; set; }
            public List<string> NewTargetFileContent { get; set; }
        }

        private readonly IActionUtilities actionUtilities;
        private readonly IActionMarkerCreator actionMarkerCreator;
    }
}
