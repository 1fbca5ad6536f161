/*
 * Prepares target files for a merge, merges the manipulated content back against a change history,
 * and strips the merge helpers at the end. Prepare wraps every original line with
 * "EmptyLinePlaceHolder" lines and a " ;Indicator" suffix, in ini mode after adding dummy section
 * markers. It writes that content back to disk and stores it in a MergeContext as the original
 * content. Merge takes the differences the recognizer reports between original and manipulated
 * content and records them as ChangedValuePair entries, or restores content from those entries,
 * depending on HistoryMergeMode. Finalize removes the suffixes, placeholders and dummy sections
 * that Prepare added, and evens out the blank lines around section headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using XchgFileInputActionData = BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
// ReSharper disable PossibleMultipleEnumeration

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses
{
    public class FileManipulationHistoryDiffer : IFileManipulationHistoryDiffer
    {
        /// <summary>
        /// Supplies the original/manipulated difference list that drives the main loop in Merge.
        /// </summary>
        private readonly IChangedValueRecognizer changedValueRecognizer;
        /// <summary>
        /// Rebuilds ManipulatedFileContent from a ChangedValuePair. Merge clears and refills the
        /// context list with its result rather than swapping the list.
        /// </summary>
        private readonly IFileManipulationHistoryRestorer fileManipulationHistoryRestorer;

        /// <summary>
        /// Works on a copy, so the caller's list is left as it is.
        /// </summary>
        public IList<string> Finalize(IList<string> manipulatedAfterMerge)
        {
            var list = new List<string>(manipulatedAfterMerge);
            // Runs backwards so RemoveAt never shifts a line that has not been visited yet.
            // Example: "a=1 ;Indicator" becomes "a=1", while "EmptyLinePlaceHolder ;Indicator"
            // becomes "EmptyLinePlaceHolder" and is then removed.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                list[i] = list[i].Replace(" ;Indicator", string.Empty);
                // Keeps the line unless it is a bare placeholder, a leftover ";Indicator" on its
                // own, or a dummy section header added by InsertDummySectionBeforeEachSections.
                if (list[i] != "EmptyLinePlaceHolder" && list[i].Trim() != " ;Indicator".Trim() && !System.Text.RegularExpressions.Regex.IsMatch(list[i], @"^\s*\[DummySectionMarker\d+\]\s*$")) continue;
                list.RemoveAt(i);
            }
            // Where two empty lines come before a ";FOLD" line that is followed by a section
            // header, one empty line is dropped. Example: "", "", ";FOLD x", "[S]" becomes "",
            // ";FOLD x", "[S]". The loop does not step back after a removal.
            for (var i = 0; i < list.Count - 3; i++)
            {
                if (string.IsNullOrEmpty(list[i]) 
                    && string.IsNullOrEmpty(list[i + 1]) 
                    && list[i + 2].StartsWith(";FOLD")
                    && System.Text.RegularExpressions.Regex.IsMatch(list[i + 3], @"^\s*\[\w*\]\s*$"))
                { 
                    list.RemoveAt(i);
                }
            }
            // Puts one empty line before each section header unless the line before it is already
            // empty or a ";FOLD". After an insert, i moves on to the header again, whose
            // predecessor is now empty, so no second line is added.
            for (var i = 1; i < list.Count; i++)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(list[i], @"^\s*\[\w*\]\s*$")
                    && !string.IsNullOrEmpty(list[i - 1])
                    && !list[i - 1].StartsWith(";FOLD"))
                {
                    list.Insert(i, string.Empty);
                }
            }
            return list;
        }

        /// <summary>
        /// Appended to the ";Removed" marker line by AddRemovedMarker. When null or empty, the
        /// marker is trimmed down to ";Removed" alone.
        /// </summary>
        public string FileManipulationIdentifier { get; set; }

        /// <summary>
        /// Maps each path to its lines as read from disk. A duplicate path makes Dictionary.Add
        /// throw, and an unreadable file fails the whole call.
        /// </summary>
        public Dictionary<string, IList<string>> CollectManipulatedFiles([NotNull] IEnumerable<string> filesToCollect)
        {
            if (filesToCollect == null)
            {
                throw new ArgumentNullException("filesToCollect");
            }

            var dictionary = new Dictionary<string, IList<string>>();
            foreach (var trackedFilePath in filesToCollect)
            {
                var fileContent = File.ReadAllLines(trackedFilePath);
                dictionary.Add(trackedFilePath, fileContent.ToList());
            }

            return dictionary;
        }

        /// <summary>
        /// Changes mergeContext.ManipulatedFileContent and mergeContext.TargetFileChanges in place
        /// and returns that same content list. fileChangeIndex only narrows the Undo handling of
        /// ";Removed" entries.
        /// </summary>
        public IList<string> Merge(MergeContext mergeContext, int? fileChangeIndex = null)
        {
            this.ValidateContext(mergeContext);

            var fileManipulationDifferences = this.changedValueRecognizer.GetFileManipulationDifferences(mergeContext.OriginalFileContent, mergeContext.ManipulatedFileContent);
            if (mergeContext.HistoryMergeMode == HistoryMergeMode.Undo)
            {
                var toHandle = new List<ChangedValuePair>();
                // A given index is used only when it lies inside ChangedValues. Otherwise the else
                // branch handles every ";Removed" entry, as if no index had been passed.
                if (fileChangeIndex.HasValue && mergeContext.TargetFileChanges.ChangedValues.Count > fileChangeIndex.Value)
                {
                    var changedValuePair = mergeContext.TargetFileChanges.ChangedValues[fileChangeIndex.Value];
                    if (changedValuePair != null &&
                        changedValuePair.FileManipulationValue.StartsWith(";Removed"))
                    {
                        toHandle.Add(changedValuePair);
                    }
                }
                else
                {
                    toHandle.AddRange(mergeContext.TargetFileChanges.ChangedValues.Where(c => c.FileManipulationValue.StartsWith(";Removed")));
                }

                // Each ";Removed" entry restores its history into the content and then leaves the
                // change list. Going from last to first undoes later entries before earlier ones.
                for (var i = toHandle.Count - 1; i >= 0; i--)
                {
                    var removedMarkerValuePair = mergeContext.TargetFileChanges.ChangedValues[mergeContext.TargetFileChanges.ChangedValues.LastIndexOf(toHandle[i])];
                    var restoredHistory = this.fileManipulationHistoryRestorer.RestoreHistory(removedMarkerValuePair, mergeContext.ManipulatedFileContent);
                    mergeContext.ManipulatedFileContent.Clear();
                    mergeContext.ManipulatedFileContent.AddRange(restoredHistory);
                    mergeContext.TargetFileChanges.ChangedValues.Remove(removedMarkerValuePair);
                }
            }

            // These snapshots are taken once, after the Undo removals. CheckHistory keeps
            // comparing against the history values as they were before the loop below rewrites
            // them.
            var manipulatedValues = fileManipulationDifferences.Select(x => x.ManipulatedValue).ToArray();
            var changedValues = mergeContext.TargetFileChanges.ChangedValues.Select(x => x.FileManipulationValue).ToArray();

            // Each difference is matched by position. Its index is also used to pick the history
            // entry in Update mode and the Xchg action for the Cut check.
            for (var index = 0; index < fileManipulationDifferences.Count; index++)
            {
                var difference = fileManipulationDifferences[index];
                this.UpdateHistoryValueOnOptionUpdate(mergeContext, difference, index);
                // Every history entry that CheckHistory accepts for this difference is updated.
                // When none matches, a fresh pair is appended so that the difference still gets
                // recorded.
                var changedValuePairs =
                    mergeContext.TargetFileChanges.ChangedValues.Where(t => CheckHistory(t.FileManipulationValue, difference.ManipulatedValue, changedValues, manipulatedValues))
                        .ToList();
                if (changedValuePairs.Count == 0)
                {
                    var tmp = new ChangedValuePair();
                    mergeContext.TargetFileChanges.ChangedValues.Add(tmp);
                    changedValuePairs.Add(tmp);
                }

                foreach (var changedValuePair in changedValuePairs)
                {
                    // Undo of a Cut action whose original text is known: that text is split into
                    // lines and put back before the first line that lacks the " ;Indicator"
                    // suffix.
                    if (mergeContext.XchgFileInputActions.Count > index
                    && mergeContext.XchgFileInputActions[index].Type == XchgFileInputActionData.XchgInputActionType.Cut
                    && difference.OriginalValue != null
                    && mergeContext.HistoryMergeMode == HistoryMergeMode.Undo)
                    {
                        var insertPosition = mergeContext.ManipulatedFileContent.FindIndex(x => !x.EndsWith(" ;Indicator"));
                        // A position of 0 or -1 means no suitable gap, and nothing is inserted.
                        if (insertPosition > 0)
                        {
                            mergeContext.ManipulatedFileContent.InsertRange(insertPosition, difference.OriginalValue.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                            // Emptying OriginalValue makes the check further down drop this pair
                            // from the history after the Cut is undone.
                            difference.OriginalValue = string.Empty;
                        }
                    }

                    // Two consecutive placeholder lines mark a removed line. Outside Undo they
                    // become a ";Removed" marker. In Undo the surrounding fold lines are dropped
                    // instead.
                    if (ContainsRemovedLines(mergeContext.ManipulatedFileContent) && mergeContext.HistoryMergeMode != HistoryMergeMode.Undo)
                    {
                        var result = this.AddRemovedMarker(mergeContext.ManipulatedFileContent);
                        mergeContext.ManipulatedFileContent.Clear();
                        mergeContext.ManipulatedFileContent.AddRange(result);
                    }
                    else if (ContainsRemovedLines(mergeContext.ManipulatedFileContent) && mergeContext.HistoryMergeMode == HistoryMergeMode.Undo)
                    {
                        var result = this.RemoveFolds(mergeContext.ManipulatedFileContent);
                        mergeContext.ManipulatedFileContent.Clear();
                        mergeContext.ManipulatedFileContent.AddRange(result);
                    }

                    // Undo of an entry that has a recorded manipulation value. When the moved line
                    // and the original line match after FormatLine normalisation, or
                    // ShouldRestoreBlock agrees, the history is restored. Otherwise the original
                    // content is put back.
                    if (HasHistoryAndIsUninstall(changedValuePair, mergeContext.HistoryMergeMode))
                    {
                        var lineMoved = FormatLine(difference.ManipulatedValue);
                        var optionInstalled = FormatLine(difference.OriginalValue.Replace(" ;Indicator", String.Empty));

                        if (!string.IsNullOrEmpty(difference.OriginalValue) && lineMoved == optionInstalled)
                        {
                            var historyRestored = this.fileManipulationHistoryRestorer.RestoreHistory(changedValuePair, mergeContext.ManipulatedFileContent);
                            mergeContext.ManipulatedFileContent.Clear();
                            mergeContext.ManipulatedFileContent.AddRange(historyRestored);
                        }
                        else if (ShouldRestoreBlock(mergeContext.HistoryMergeMode, changedValuePair, difference))
                        {
                            var historyRestored = this.fileManipulationHistoryRestorer.RestoreHistory(changedValuePair, mergeContext.ManipulatedFileContent);
                            mergeContext.ManipulatedFileContent.Clear();
                            mergeContext.ManipulatedFileContent.AddRange(historyRestored);
                        }
                        else
                        {
                            var originalContentRestored = this.fileManipulationHistoryRestorer.RestoreOriginalContent(changedValuePair, mergeContext.ManipulatedFileContent, mergeContext.OriginalFileContent);
                            mergeContext.ManipulatedFileContent.Clear();
                            mergeContext.ManipulatedFileContent.AddRange(originalContentRestored);
                        }
                    }

                    else if (HasHistoryAndIsReinstallOrUpdate(changedValuePair, mergeContext.HistoryMergeMode))
                    {
                        var historyRestored = this.fileManipulationHistoryRestorer.RestoreHistory(changedValuePair, mergeContext.ManipulatedFileContent);
                        mergeContext.ManipulatedFileContent.Clear();
                        mergeContext.ManipulatedFileContent.AddRange(historyRestored);
                    }
                    else if (StartsWithBlockAdd(difference.ManipulatedValue) && mergeContext.HistoryMergeMode == HistoryMergeMode.Undo)
                    {
                        var contents = mergeContext.ManipulatedFileContent.Where(s => s.EndsWith(" ;Indicator")).ToList();
                        mergeContext.ManipulatedFileContent.Clear();
                        mergeContext.ManipulatedFileContent.AddRange(contents);
                    }

                    // In Undo, a difference with no original text leaves nothing to remember, so
                    // its entry is deleted. changedValuePairs is a separate list, so this removal
                    // does not disturb the foreach.
                    if (mergeContext.HistoryMergeMode == HistoryMergeMode.Undo && string.IsNullOrEmpty(difference.OriginalValue))
                    {
                        mergeContext.TargetFileChanges.ChangedValues.Remove(changedValuePair);
                        continue;
                    }

                    // Records the new state: the manipulated text as history and the original
                    // text, without merge helpers, as the replaced value.
                    changedValuePair.FileManipulationValue = difference.ManipulatedValue;
                    changedValuePair.ReplacedValue = RemoveFilemanipulationMergeHelpers(difference.OriginalValue);
                }
            }

            return mergeContext.ManipulatedFileContent;
        }

        /// <summary>
        /// Normalises a line for comparison. Whitespace around ";", ",", " ", "[", ":" and "=" is
        /// trimmed and trailing decimal zeros are cut. Example: "a = 1.50" becomes "a=1.50" after
        /// the "=" pass, then "a=1.5".
        /// </summary>
        private static string FormatLine(string line)
        {
            var inputs = new[] { ";", ",", " ", "[", ":", "=" };
            var result = line;
            foreach (var input in inputs)
            {
                result = RemoveWhiteSpaceSurroundedByCharacter(result, input);
            }
            return RemoveTrailingZeros(result);
        }

        /// <summary>
        /// Removes any whitespace before the character and at most one whitespace character after
        /// it. Regex.Escape keeps characters such as "[" literal inside the character class.
        /// </summary>
        private static string RemoveWhiteSpaceSurroundedByCharacter(string line, string character)
        {
            return System.Text.RegularExpressions.Regex.Replace(line, string.Format(@"\s*([{0}])\s?", System.Text.RegularExpressions.Regex.Escape(character)), character);
        }

        /// <summary>
        /// The lookbehind needs a dot and at least one digit before the zeros. So "1.50" becomes
        /// "1.5", "1.00" becomes "1.0", and "1.0" stays unchanged.
        /// </summary>
        private static string RemoveTrailingZeros(string line)
        {
            return System.Text.RegularExpressions.Regex.Replace(line, @"(?<=\.\d+?)0+(?=\D|$)", string.Empty);
        }

        /// <summary>
        /// True only in Undo mode for an entry whose manipulation value is set.
        /// </summary>
        private static bool HasHistoryAndIsUninstall(ChangedValuePair changedValuePair, HistoryMergeMode historyMergeMode)
        {
            return !string.IsNullOrEmpty(changedValuePair.FileManipulationValue) && historyMergeMode == HistoryMergeMode.Undo;
        }

        /// <summary>
        /// True in Restore or Update mode for an entry whose replaced value is set. Undo never
        /// takes this branch.
        /// </summary>
        private static bool HasHistoryAndIsReinstallOrUpdate(ChangedValuePair changedValuePair, HistoryMergeMode historyMergeMode)
        {
            return !string.IsNullOrEmpty(changedValuePair.ReplacedValue) && (historyMergeMode == HistoryMergeMode.Restore || historyMergeMode == HistoryMergeMode.Update);
        }

        private static bool ContainsRemovedLines(IList<string> manipulated)
        {
            return IndexOfRemovedElement(manipulated) != -1;
        }

        /// <summary>
        /// In Update mode, the history entry at the same position as the difference takes the new
        /// manipulated value before CheckHistory runs. The recorded history then follows the
        /// updated option. An index past the end of ChangedValues changes nothing.
        /// </summary>
        private void UpdateHistoryValueOnOptionUpdate(MergeContext mergeContext, FileManipulationDifference difference, int indexOfChangedValue)
        {
            if (mergeContext.HistoryMergeMode != HistoryMergeMode.Update)
            {
                return;
            }

            if ((mergeContext.TargetFileChanges.ChangedValues.Count - 1) < indexOfChangedValue)
            {
                return;
            }

            var changedValuePair = mergeContext.TargetFileChanges.ChangedValues[indexOfChangedValue];
            if (changedValuePair != null)
            {
                changedValuePair.FileManipulationValue = difference.ManipulatedValue;
            }
        }

        /// <summary>
        /// Returns the index of the second of the first two consecutive placeholder-marker lines,
        /// or -1. Example: x, P, P, y gives 2. A list with fewer than two lines always gives -1.
        /// </summary>
        private static int IndexOfRemovedElement(IList<string> manipulated)
        {
            var stringToFind = FileManipulationHistoryConstants.PlaceHolderMarkerCombination;
            for (var i = 0; i < manipulated.Count - 1; i++)
            {
                if (manipulated[i] == stringToFind && manipulated[i + 1] == stringToFind)
                {
                    return i + 1;
                }
            }

            return -1;
        }

        private static bool StartsWithBlockEnd(string line)
        {
            return line.TrimStart().StartsWith(";ENDFOLD");
        }

        private static bool StartsWithBlockAdd(string line)
        {
            return line.TrimStart().StartsWith(";FOLD");
        }

        /// <summary>
        /// The placeholder is removed only when a newline follows it, so a placeholder on the last
        /// line of the value stays. Example: "EmptyLinePlaceHolder ;Indicator" + NewLine + "a=1
        /// ;Indicator" becomes "a=1".
        /// </summary>
        private static string RemoveFilemanipulationMergeHelpers(string input)
        {
            return input.Replace(" ;Indicator", string.Empty).Replace("EmptyLinePlaceHolder" + Environment.NewLine, string.Empty);
        }

        /// <summary>
        /// Bare "\n" and Environment.NewLine both end up as Environment.NewLine, so values with
        /// mixed line endings compare equal. A lone "\r" is left as it is.
        /// </summary>
        private static string MakeNewLineUnique(string value)
        {
            return value.Replace(Environment.NewLine, "\n").Replace("\n", Environment.NewLine);
        }

        /// <summary>
        /// Compares two values line by line on the key before the first "=". Empty lines are
        /// ignored. Example: "a=1" + NewLine + "b=2" against "a=5" + NewLine + "b=7" is true. A
        /// different count of lines is false.
        /// </summary>
        private static bool LineStartsAreEqual(string currentValue, string historyValue)
        {
            var currentSplitted = currentValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var historySplitted = historyValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

            if (currentSplitted.Count != historySplitted.Count)
            {
                return false;
            }

            for (var i = 0; i < currentSplitted.Count; i++)
            {
                var tmpCurrentSplit = currentSplitted[i].Split('=');
                var tmpHistorySplit = historySplitted[i].Split('=');

                if (tmpCurrentSplit[0] != tmpHistorySplit[0])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Drops a leading ";FOLD" line and a trailing ";ENDFOLD" line, with no whitespace
        /// trimming, unlike StartsWithBlockAdd. Empty lines are removed from the result. Values
        /// with fewer than three non-empty lines are returned unchanged.
        /// </summary>
        private static string RemoveBlockStartEnd(string value)
        {
            var splitted = value.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            if (splitted.Count < 3)
            {
                return value;
            }

            if (splitted.First().StartsWith(";FOLD"))
            {
                splitted.RemoveAt(0);
            }

            if (splitted.Last().StartsWith(";ENDFOLD"))
            {
                splitted.RemoveAt(splitted.Count - 1);
            }

            return string.Join(Environment.NewLine, splitted.ToArray());
        }

        /// <summary>
        /// Decides whether a history value belongs to a manipulated value: first by equal sets of
        /// non-empty lines, then by comparing the inside of a fold block on either side.
        /// </summary>
        private bool CheckHistory(string history, string manipulated, string[] changedValues, string[] manipulatedValues)
        {
            var historySplit = history.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var manipulatedSplit = manipulated.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

            // matches directly 
            if (!historySplit.Except(manipulatedSplit).Any() && !manipulatedSplit.Except(historySplit).Any())
            {
                return true;
            }

            // So not matched, but maybe matches without fold tags
            if (StartsWithBlockAdd(historySplit.First()) && StartsWithBlockEnd(historySplit.Last()))
            {
                // The history's lines without its first and last line, that is without the fold
                // tags. They are compared with all manipulated values joined together and with
                // this one manipulated value.
                var lineRemovedYCMO = string.Join(Environment.NewLine, historySplit.Skip(1).Take(historySplit.Count - 2).ToArray());
                var valueInMoved = string.Join(Environment.NewLine, manipulatedValues);
                if (lineRemovedYCMO == valueInMoved)
                {
                    return true;
                }

                if (lineRemovedYCMO == manipulated)
                {
                    return true;
                }
            }

            // Same procedure but Target and manipulated swapped
            if (StartsWithBlockAdd(manipulatedSplit.First()) && StartsWithBlockEnd(manipulatedSplit.Last()))
            {
                // The fold-wrapped manipulated value without its tags, compared with all old
                // history values joined together and with this history value.
                var changedRemovedYCMO = string.Join(Environment.NewLine, manipulatedSplit.Skip(1).Take(manipulatedSplit.Count - 2).ToArray());
                var changedValuesString = string.Join(Environment.NewLine, changedValues);
                if (changedRemovedYCMO == changedValuesString)
                {
                    return true;
                }

                if (changedRemovedYCMO == history)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Every part that Merge reads or writes must be present before any work starts.
        /// </summary>
        private void ValidateContext(MergeContext mergeContext)
        {
            if (mergeContext == null)
            {
                throw new ArgumentNullException("mergeContext");
            }

            if (mergeContext.XchgFileInputActions == null)
            {
                throw new ArgumentNullException("mergeContext.XchgFileInputActions");
            }

            if (mergeContext.ManipulatedFileContent == null)
            {
                throw new ArgumentNullException("mergeContext.ManipulatedFileContent");
            }

            if (mergeContext.OriginalFileContent == null)
            {
                throw new ArgumentNullException("mergeContext.OriginalFileContent");
            }

            if (mergeContext.TargetFileChanges == null)
            {
                throw new ArgumentNullException("mergeContext.TargetFileChanges");
            }
        }

        /// <summary>
        /// Both collaborators are required. A null for either throws at once.
        /// </summary>
        public FileManipulationHistoryDiffer(IChangedValueRecognizer changedValueRecognizer, IFileManipulationHistoryRestorer fileManipulationHistoryRestorer)
        {
            if (changedValueRecognizer == null)
            {
                throw new ArgumentNullException("changedValueRecognizer");
            }

            if (fileManipulationHistoryRestorer == null)
            {
                throw new ArgumentNullException("fileManipulationHistoryRestorer");
            }

            this.fileManipulationHistoryRestorer = fileManipulationHistoryRestorer;
            this.changedValueRecognizer = changedValueRecognizer;
        }

        /// <summary>
        /// Path segments that mark a supported target location. GetRelativeTargetFilePath checks
        /// these as substrings and also as bare segment names with the backslashes trimmed, for
        /// example "KRC" or "C:".
        /// </summary>
        private static IEnumerable<string> RestrictivePaths
        {
            get
            {
                yield return @"\KRC\";
                yield return @"\CONFIG\";
                yield return @"\C\";
                yield return @"\D\";
                yield return @"C:\";
                yield return @"D:\";
            }
        }

        /// <summary>
        /// For each file, builds a MergeContext and a TargetFileContext, and overwrites the file on
        /// disk with the marked content. An unsupported path throws before that file is read.
        /// </summary>
        public List<TargetFileContext> Prepare([NotNull] string workingDirectory, [NotNull] string targetFilePath, [NotNull] IEnumerable<string> filesToManipulate, [NotNull] ICollection<BaseXchgFileInputAction> xchgFileInputActions)
        {
            if (string.IsNullOrEmpty(workingDirectory))
            {
                throw new ArgumentNullException("workingDirectory");
            }

            if (string.IsNullOrEmpty(targetFilePath))
            {
                throw new ArgumentNullException("targetFilePath");
            }

            if (filesToManipulate == null)
            {
                throw new ArgumentNullException("filesToManipulate");
            }

            if (xchgFileInputActions == null)
            {
                throw new ArgumentNullException("xchgFileInputActions");
            }

            var resultList = new List<TargetFileContext>();
            foreach (var filePath in filesToManipulate)
            {
                var mergeContext = new MergeContext();
                // Only ini-type actions go into the context, in their original order. Merge
                // indexes this list by difference position.
                mergeContext.XchgFileInputActions.AddRange(xchgFileInputActions.OfType<IniFileXchgFileInputAction>());
                var relativePath = GetRelativeTargetFilePath(workingDirectory, filePath);
                var originalFileContent = File.ReadAllLines(filePath).ToList();
                // The first section cut or insert action is taken for every file. The cast gives
                // null when that action is not an ini action, which turns ini mode off.
                var iniFileXchgFileInputAction = xchgFileInputActions.FirstOrDefault(action => action.Type == XchgFileInputActionData.XchgInputActionType.CutSection || action.Type == XchgFileInputActionData.XchgInputActionType.InsertSection) as IniFileXchgFileInputAction;
                // Ini mode needs both a ".ini" extension, in any case, and such a section action.
                var isIniManipulation = string.Equals(Path.GetExtension(filePath), ".ini", StringComparison.InvariantCultureIgnoreCase) && iniFileXchgFileInputAction != null;

                if (isIniManipulation)
                {
                    originalFileContent = InsertDummySectionBeforeEachSections(originalFileContent);
                }

                // The same prepared list becomes the TargetFileContext content and the file text
                // on disk. OriginalFileContent gets its own copy of the lines.
                var preparedFileContent = AddMarker(originalFileContent, isIniManipulation, iniFileXchgFileInputAction?.Section).ToList();
                mergeContext.OriginalFileContent.AddRange(preparedFileContent);
                resultList.Add(new TargetFileContext() { AbsolutePath = filePath, Content = preparedFileContent, RelativePath = relativePath, MergeContext = mergeContext });
                File.WriteAllLines(filePath, preparedFileContent.ToArray());
            }

            return resultList;
        }

        /// <summary>
        /// Inserts a placeholder around every line, then adds the " ;Indicator" suffix to each line
        /// except ini section headers and the line naming the section. Example: a, b becomes P, a,
        /// P, b, P, which then become "EmptyLinePlaceHolder ;Indicator", "a ;Indicator" and so on.
        /// Empty input gives a single suffixed placeholder.
        /// </summary>
        internal static IEnumerable<string> AddMarker(IEnumerable<string> origin, bool isIniManipulation, string sectionName)
        {
            var result = new List<string>(origin);

            // Counting down from Count, inclusive, puts one placeholder at the end and one before
            // each line, 2n+1 lines in all.
            for (var i = result.Count; i >= 0; i--)
            {
                result.Insert(i, "EmptyLinePlaceHolder");
            }

            for (var i = 0; i < result.Count; i++)
            {
                var trimmedValue = result[i].Trim();
                
                // && binds tighter than ||, so both alternatives need ini mode. Headers are
                // recognised after trimming.
                if (isIniManipulation
                    && trimmedValue.StartsWith("[") && trimmedValue.EndsWith("]")
                    || isIniManipulation && string.Equals(trimmedValue, sectionName, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                result[i] = result[i] + " ;Indicator";
            }

            return result;
        }

        /// <summary>
        /// Changes the given list in place. Walking backwards, each section header or ";ENDFOLD"
        /// sets a flag. The next earlier line that is not a ";" comment gets a dummy section
        /// inserted after it. Example: "a=1", ";FOLD", "[S]" becomes "a=1",
        /// "[DummySectionMarker1]", ";FOLD", "[S]".
        /// </summary>
        internal static List<string> InsertDummySectionBeforeEachSections(List<string> origin)
        {
            var needsSection = false;
            for (var i = origin.Count - 1; i >= 0; i--)
            {
                var line = origin[i];

                if (needsSection && !line.StartsWith(";"))
                {
                    // The number is the insert position. Positions fall as the walk goes on, so
                    // each dummy name is unique. Inserting after i leaves the indices still to be
                    // visited unchanged.
                    origin.Insert(i + 1, string.Format("[DummySectionMarker{0}]", i + 1));
                    needsSection = false;
                }

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    needsSection = true;
                }

                if (line.StartsWith(";ENDFOLD"))
                {
                    needsSection = true;
                }
            }

            // A header or fold end with only comments above it gets "[DummySectionMarker0]" at the
            // very top.
            if (needsSection)
            {
                origin.Insert(0, string.Format("[DummySectionMarker{0}]", 0));
            }

            return origin;
        }

        /// <summary>
        /// Cuts the working directory prefix and demands one of the restricted segments. It then
        /// drops leading segments up to the first one named KRC, CONFIG, C, D, C: or D:. Example:
        /// "\pkg\KRC\R1\a.ini" gives "KRC\R1\a.ini". When no segment matches exactly, the full
        /// target path is returned.
        /// </summary>
        public static string GetRelativeTargetFilePath(string workingDirectory, string targetFilePath)
        {
            var restrictedPath = targetFilePath;
            if (targetFilePath.StartsWith(workingDirectory, StringComparison.InvariantCulture))
            {
                restrictedPath = targetFilePath.Substring(workingDirectory.Length);
            }

            if (RestrictivePaths.All(path => restrictedPath.IndexOf(path, StringComparison.InvariantCultureIgnoreCase) < 0))
            {
                throw new NotSupportedException("The target file path has to be under KRC or CONFIG or C: or D:");
            }

            var split = restrictedPath.Split('\\').ToList();
            while (split.Any())
            {
                if (RestrictivePaths.Any(path => string.Equals(split[0], path.Trim('\\'), StringComparison.OrdinalIgnoreCase)))
                {
                    return String.Join(@"\", split.ToArray());
                }

                split.RemoveAt(0);
            }

            return targetFilePath;
        }

        /// <summary>
        /// Replaces a removed line with a ";Removed" marker. When the two placeholders sit inside a
        /// fold, that is ";FOLD" at index-2 and ";ENDFOLD" at index+1, those four lines are
        /// replaced by the marker. Otherwise the marker goes between the two placeholders.
        /// </summary>
        private IEnumerable<string> AddRemovedMarker(IList<string> manipulated)
        {
            var result = new List<string>(manipulated);
            var indexOfRemovedElement = IndexOfRemovedElement(manipulated);
            var isFoldMarkerPresent = AreBlockMarkesPresent(manipulated, indexOfRemovedElement, 2);

            if (isFoldMarkerPresent)
            {
                result.RemoveRange(indexOfRemovedElement - 2, 4);
            }

            result.Insert(isFoldMarkerPresent ? indexOfRemovedElement - 2 : indexOfRemovedElement, string.Format("{0} {1}", ";Removed", FileManipulationIdentifier).Trim());

            return result;
        }

        /// <summary>
        /// Like AddRemovedMarker but without a marker. It drops the four fold lines around the
        /// removed placeholders.
        /// </summary>
        private IEnumerable<string> RemoveFolds(IList<string> manipulated)
        {
            var result = new List<string>(manipulated);
            var indexOfRemovedElement = IndexOfRemovedElement(manipulated);
            var foldMarkerPresent = AreBlockMarkesPresent(manipulated, indexOfRemovedElement, 2);
            // The list stays unchanged when there are no fold lines.
            if (foldMarkerPresent)
            {
                result.RemoveRange(indexOfRemovedElement - 2, 4);
            }

            var placeholderMarker = "EmptyLinePlaceHolder" + " ;Indicator";
            // After the fold is removed, the line before the gap and the line that moved into it
            // are checked. When both are placeholder lines, the line at the old index in the
            // shortened list is removed as well.
            if (foldMarkerPresent &&
                result[indexOfRemovedElement - 3].Equals(placeholderMarker) &&
                result[indexOfRemovedElement - 2].Equals(placeholderMarker))
            {
                result.RemoveAt(indexOfRemovedElement);
            }

            return result;
        }

        /// <summary>
        /// Called only in Undo mode from Merge, so the Restore test inside never decides there. The
        /// entry must hold a fold block. A block is restored when it has no replaced value, or when
        /// the moved value equals the original value. It is also restored when the history equals
        /// the moved value, the unfolded current value differs from the original and the line keys
        /// differ.
        /// </summary>
        private static bool ShouldRestoreBlock(HistoryMergeMode historyMergeMode, ChangedValuePair changedValuePair, FileManipulationDifference difference)
        {
            var moveValue = RemoveFilemanipulationMergeHelpers(difference.ManipulatedValue);
            var uninstallValue = RemoveFilemanipulationMergeHelpers(difference.OriginalValue);
            var currentValue = RemoveFilemanipulationMergeHelpers(changedValuePair.ReplacedValue);
            var historyValue = RemoveFilemanipulationMergeHelpers(changedValuePair.FileManipulationValue);

            var moveValueNormalized = MakeNewLineUnique(moveValue);
            var uninstallValueNormalized = MakeNewLineUnique(uninstallValue);
            var currentValueNormalized = MakeNewLineUnique(currentValue);
            var historyValueNormalized = MakeNewLineUnique(historyValue);

            return StartsWithBlockAdd(changedValuePair.FileManipulationValue) &&
                   (string.IsNullOrEmpty(changedValuePair.ReplacedValue) ||
                    historyMergeMode == HistoryMergeMode.Restore ||
                    moveValueNormalized == uninstallValueNormalized ||
                    (historyValueNormalized == moveValueNormalized &&
                     RemoveBlockStartEnd(currentValueNormalized) != uninstallValueNormalized &&
                     !LineStartsAreEqual(uninstallValueNormalized, currentValueNormalized)));
        }

        /// <summary>
        /// Checks for ";ENDFOLD" right after index and ";FOLD" the given number of lines before it.
        /// An index on the last line has no ";ENDFOLD" after it.
        /// </summary>
        private bool AreBlockMarkesPresent(IList<string> manipulated, int index, int MarkerLinesToConsider)
        {
            var isLineFollowed = index + 1 < manipulated.Count && manipulated[index + 1].StartsWith(";ENDFOLD");
            // The bound keeps the look-back inside the list. With 2 lines to consider, an index of
            // 0 or 1 (or -1) always gives false.
            var isLinePrecedented = index >= MarkerLinesToConsider && manipulated[index - MarkerLinesToConsider].StartsWith(";FOLD");
            return isLineFollowed && isLinePrecedented;
        }
    }
}
