/*
 * Compares an original list of lines with an edited one and reports each change as a pair of
 * edited text and original text. Lines that are new, or whose occurrence count changed, are
 * located in the edited list. They are then split into lines sitting between two placeholder
 * markers (edits) and other lines (additions), grouped into runs of consecutive indices, and
 * paired with original text; two adjacent markers yield one removal entry. When an edit touches
 * either end of the list, or is not a lone line between markers, the public entry point wraps it
 * in ;FOLD and ;ENDFOLD lines carrying the constructor's identifier and compares again. ;FOLD
 * blocks are then mapped back to original line ranges using nearby lines ending in " ;Indicator"
 * as anchors.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.AtomsServices.OptionHandling.Contracts;

    internal class ChangedValueRecognizer : IChangedValueRecognizer
    {
        /// <summary>
        /// Written into the ;FOLD and ;ENDFOLD marker lines and into the ;Removed key, so every
        /// difference produced by one instance carries this identifier.
        /// </summary>
        private readonly string fileManipulationIdentifier;

        public ChangedValueRecognizer(string fileManipulationIdentifier)
        {
            this.fileManipulationIdentifier = fileManipulationIdentifier;
        }

        /// <summary>
        /// Compares up to twice. The first pass finds differences; block markers are then inserted
        /// directly into manipulatedContent, so the caller's list is changed. The second pass
        /// compares against the marked content, and the last pass's result is returned.
        /// </summary>
        public IList<FileManipulationDifference> GetFileManipulationDifferences(
            IList<string> originContent,
            IList<string> manipulatedContent)
        {
            var origin = originContent.ToList();

            var differenceList = this.GetChangedValueByNew(origin, manipulatedContent);
            var toManipulate = new List<string>(manipulatedContent);
            // ToList evaluates RequiresBlock for every difference here, against content without
            // markers, before any AddBlockMarker call runs.
            var blockDifferences = differenceList.Where(cv => RequiresBlock(toManipulate, cv)).ToList();
            if (blockDifferences.Any())
            {
                foreach (var difference in blockDifferences)
                {
                    // Each call inserts into the same list and returns it, so later differences
                    // are located in content that already holds earlier markers.
                    manipulatedContent = AddBlockMarker(manipulatedContent, difference);
                }

                differenceList = this.GetChangedValueByNew(origin, manipulatedContent);
            }

            return differenceList;
        }

        /// <summary>
        /// A change needs its own block unless it is a single line with a placeholder marker
        /// directly above and below it. Example: in [a, M, x, M, b] the line "x" sits at 2 with
        /// markers at 1 and 3, so false. A change at the first or last line, or one spanning
        /// several lines, gives true. Lines are located by first occurrence; no non-empty line, or
        /// a first line not present, gives false.
        /// </summary>
        private static bool RequiresBlock(IList<string> manipulated, FileManipulationDifference difference)
        {
            var lines = difference.ManipulatedValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (!lines.Any())
            {
                return false;
            }

            var firstIndex = manipulated.IndexOf(lines.First());
            var lastIndex = manipulated.IndexOf(lines.Last());

            if (firstIndex == -1)
            {
                return false;
            }

            if (firstIndex == 0 || lastIndex == manipulated.Count - 1)
            {
                return true;
            }

            var marker = FileManipulationHistoryConstants.PlaceHolderMarkerCombination;
            return manipulated[firstIndex - 1] != marker || manipulated[lastIndex + 1] != marker ||
                   lastIndex - firstIndex > 0;
        }

        /// <summary>
        /// Returns the index of the second marker of the first pair of adjacent markers, e.g. [a,
        /// M, M, b] gives 2. Returns -1 when no pair exists, including for lists shorter than two.
        /// </summary>
        private static int IndexOfRemovedElement(IList<string> manipulated)
        {
            for (int i = 0; i < manipulated.Count - 1; i++)
            {
                if (manipulated[i] == FileManipulationHistoryConstants.PlaceHolderMarkerCombination && manipulated[i + 1] == FileManipulationHistoryConstants.PlaceHolderMarkerCombination)
                {
                    return i + 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Subtracts lines starting with "EmptyLinePlaceHolder" twice from the total and adds one:
        /// five lines with one such line give 5 - 1 - 1 + 1 = 4.
        /// </summary>
        private static int GetAddedChangesCount(ICollection<string> manipulated)
        {
            var nullCount = manipulated.Count(x => x.StartsWith("EmptyLinePlaceHolder"));
            return manipulated.Count - nullCount - nullCount + 1;
        }

        /// <summary>
        /// True when the line, after leading whitespace, begins with ;ENDFOLD; any text after it,
        /// such as the identifier, is ignored.
        /// </summary>
        private static bool EndsWithBlockEnd(string line)
        {
            return line.TrimStart().StartsWith(";ENDFOLD");
        }

        private static bool StartsWithBlockAdd(string line)
        {
            return line.TrimStart().StartsWith(";FOLD");
        }

        /// <summary>
        /// True when the group's line is absent from groupsList or occurs a different number of
        /// times, e.g. twice in the original and three times in the edit. GroupBy keys are unique,
        /// so SingleOrDefault finds at most one group.
        /// </summary>
        private static bool ElementsNotIn(IEnumerable<IGrouping<string, string>> groupsList, IGrouping<string, string> referenceGroup)
        {
            var found = groupsList.SingleOrDefault(l => l.Key == referenceGroup.Key);
            return found == null || !(referenceGroup.Count() == found.Count());
        }

        /// <summary>
        /// Returns one index per item of the group, so for a line whose count changed, all its
        /// occurrences are reported, not just the extra ones.
        /// </summary>
        private static IEnumerable<int> IndexInCollection(IList<string> manipulated, IGrouping<string, string> il)
        {
            var indexList = new List<int>();
            var manipulatedList = manipulated.ToList();
            var startIndex = 0;
            for (var i = 0; i < il.Count(); i++)
            {
                // The search restarts one past the previous hit so repeated lines get distinct
                // indices. Missing lines add -1.
                startIndex = manipulatedList.IndexOf(il.Key, i == 0 ? 0 : startIndex + 1);
                indexList.Add(startIndex);
            }

            return indexList;
        }

        /// <summary>
        /// An index counts as edited when the lines on both sides start with the placeholder
        /// marker. The first and last positions and negative indices return false, which also keeps
        /// index - 1 and index + 1 in range.
        /// </summary>
        private static bool WasEdited(IList<string> collection, int index)
        {
            if (index == collection.Count() - 1 || index < 1)
            {
                return false;
            }

            return collection[index - 1].StartsWith(FileManipulationHistoryConstants.PlaceHolderMarkerCombination) &&
                   collection[index + 1].StartsWith(FileManipulationHistoryConstants.PlaceHolderMarkerCombination);
        }

        /// <summary>
        /// Sorts the indices and maps the start of each run of consecutive values to that run's
        /// length. Example: [5, 2, 3, 9] sorts to [2, 3, 5, 9] and yields {2: 2, 5: 1, 9: 1}. Empty
        /// input gives an empty dictionary.
        /// </summary>
        private static IDictionary<int, int> GetBlockRangeByStart(IList<int> indizes)
        {
            var startRangeDictionary = new Dictionary<int, int>();
            var ordered = indizes.OrderBy(x => x).ToList();
            var foundRange = ordered.TakeWhile((element, inedx) => inedx == 0 || ordered[inedx - 1] == element - 1).ToList();
            if (!foundRange.Any())
            {
                return startRangeDictionary;
            }

            var startIndex = ordered.IndexOf(foundRange.First());
            startRangeDictionary[ordered[startIndex]] = foundRange.Count;

            // The sum of the run lengths found so far is the position in ordered where the next
            // run begins, so the loop ends once every index belongs to a run.
            while (startRangeDictionary.Sum(x => x.Value) < ordered.Count())
            {
                var indInRange = ordered.Skip(startRangeDictionary.Sum(x => x.Value)).TakeWhile(
                    x => ordered.IndexOf(x) == startRangeDictionary.Sum(y => y.Value) || ordered[ordered.IndexOf(x) - 1] == x - 1).ToList();
                startRangeDictionary[indInRange.First()] = indInRange.Count();
            }

            return startRangeDictionary;
        }

        /// <summary>
        /// Builds a dictionary from edited text to original text in four steps: a removal entry,
        /// the edited runs, the added runs, and finally replacing the original text of complete
        /// ;FOLD blocks with the matching range of original lines.
        /// </summary>
        private IList<FileManipulationDifference> GetChangedValueByNew(List<string> origin, IList<string> manipulated)
        {
            var originGrouped = origin.GroupBy(l => l).ToList();

            // Lines ending or starting with " ;Indicator" and marker lines are excluded, so anchor
            // and marker lines never become changes themselves.
            var fm = manipulated.GroupBy(l => l)
                .ToList()
                .Where(manipulationGrouped => ElementsNotIn(originGrouped, manipulationGrouped))
                .Where(fileManipulationChange =>
                    !fileManipulationChange.Key.EndsWith(" ;Indicator")
                    && !fileManipulationChange.Key.StartsWith(
                        FileManipulationHistoryConstants.PlaceHolderMarkerCombination)
                    && !fileManipulationChange.Key.StartsWith(" ;Indicator"))
                .SelectMany(i => IndexInCollection(manipulated, i)).ToList();

            var wasEditedIndizes = fm.Where(index => WasEdited(manipulated, index)).ToList();
            // Negative indices are dropped here; WasEdited already returns false for them, so they
            // cannot reach the edited list either.
            var wasAddedIndizes = fm.Where(i => !WasEdited(manipulated, i)).Where(i => i >= 0).ToList();

            var changedValues = new Dictionary<string, string>();

            var elementIndex = IndexOfRemovedElement(manipulated);
            if (elementIndex != -1)
            {
                var changedValue = this.RemovedChangedValueByNew(origin.ToList(), manipulated, elementIndex);
                changedValues[changedValue.Key] = changedValue.Value;
            }

            foreach (var blockRange in GetBlockRangeByStart(wasEditedIndizes))
            {
                var manipulatedValue = string.Join(
                    Environment.NewLine,
                    manipulated.Skip(blockRange.Key).Take(blockRange.Value).ToArray());
                // Each added line before the run shifts the edited list one position ahead of the
                // original, so subtracting their count finds the original line. Example: a run at
                // 7 with added lines at 2 and 3 maps to origin[5]. Only that single line is used,
                // whatever the run's length.
                var originValue = string.Join(
                    Environment.NewLine,
                    origin[blockRange.Key - wasAddedIndizes.Count(a => a < blockRange.Key)]);

                // Runs whose joined text starts with "[" and ends with "]" are not recorded as
                // edits.
                if (!manipulatedValue.StartsWith("[") || !manipulatedValue.EndsWith("]"))
                {
                    changedValues[manipulatedValue] = originValue;
                }
            }

            var blockRangeForAddedValues = GetBlockRangeByStart(wasAddedIndizes);
            blockRangeForAddedValues = this.ConnectContinuedBlocks(blockRangeForAddedValues, manipulated);

            foreach (var blockRange in blockRangeForAddedValues)
            {
                var addedValues = manipulated.Skip(blockRange.Key).Take(blockRange.Value).ToList();
                var addedValue = string.Join(Environment.NewLine, addedValues.ToArray());
                // Joining a single empty string yields an empty string, which is the original
                // value for every addition.
                var noneValue = string.Join(Environment.NewLine, new[] { string.Empty });

                changedValues[addedValue] = noneValue;
            }

            var changesToAppend = new Dictionary<string, string>();
            var lastAddedIndex = 0;

            foreach (var change in changedValues)
            {
                // Only entries whose first line begins with ;FOLD and whose last non-empty line
                // begins with ;ENDFOLD get their original value replaced.
                if (StartsWithBlockAdd(change.Key))
                {
                    var lines = change.Key.Split(Environment.NewLine.ToCharArray());

                    if (StartsWithBlockAdd(lines.First()) && EndsWithBlockEnd(lines.Last(l => !string.IsNullOrEmpty(l))))
                    {
                        // The first original line starting with the block's first line is looked
                        // up again from lastAddedIndex, so a later block with the same start line
                        // matches after the previous one. At or beyond the end of the original,
                        // the anchor-based search is used instead.
                        var startIndex = lastAddedIndex < origin.Count
                                             ? origin.IndexOf(
                                                 origin.FirstOrDefault(x => x.StartsWith(lines.First())),
                                                 lastAddedIndex)
                                             : -1;

                        startIndex = startIndex != -1
                                         ? startIndex
                                         : StartIndexOfReplacedBlock(
                                             origin.ToList(),
                                             manipulated,
                                             lines.First());

                        var originLines = new List<string>();
                        if (startIndex >= 0)
                        {
                            // The end is searched from startIndex so it cannot precede the start;
                            // when it is not found, EndIndexOfReplacedBlock derives it from the
                            // anchor line after the block.
                            var endIndex = origin.IndexOf(
                                origin.FirstOrDefault(x => x.StartsWith(lines.Last(l => !string.IsNullOrEmpty(l)))),
                                startIndex);

                            endIndex = endIndex != -1
                                           ? endIndex
                                           : EndIndexOfReplacedBlock(
                                               origin,
                                               manipulated.ToList(),
                                               lines.Last(),
                                               startIndex);

                            // Copies original lines startIndex through endIndex inclusive; if
                            // endIndex is below startIndex, nothing is copied and the original
                            // value becomes empty.
                            for (var j = 0; j <= endIndex - startIndex; j++)
                            {
                                originLines.Add(origin[startIndex + j]);
                            }

                            changesToAppend[change.Key] = string.Join(Environment.NewLine, originLines.ToArray());
                            lastAddedIndex = startIndex + 1;
                        }
                    }
                }
            }

            // Values are written back after the loop, so changedValues is not modified while it is
            // being enumerated.
            changesToAppend.ToList().ForEach(change => changedValues[change.Key] = change.Value);

            return changedValues.Select(manipulatedOrigin => new FileManipulationDifference
            {
                ManipulatedValue = manipulatedOrigin.Key,
                OriginalValue = manipulatedOrigin.Value,
            }).ToList();
        }

        private IDictionary<int, int> ConnectContinuedBlocks(IDictionary<int, int> addedBlockRange, IList<string> manipulated)
        {
            var returnValue = new Dictionary<int, int>();

            foreach (var range in addedBlockRange)
            {
                var index = range.Key + range.Value;
                var nextIndex = index + 1;
                if (index >= manipulated.Count)
                {
                    returnValue[range.Key] = range.Value;
                    continue;
                }

                if (manipulated[index] == FileManipulationHistoryConstants.PlaceHolderMarkerCombination && addedBlockRange.ContainsKey(nextIndex))
                {
                    returnValue[range.Key] = range.Value + 1 + addedBlockRange[nextIndex];
                    continue;
                }

                // A run whose start falls inside a range already in returnValue is dropped; End is
                // inclusive, hence Key - 1 + Value.
                if (returnValue.Select(kvp => new { Start = kvp.Key, End = kvp.Key - 1 + kvp.Value }).Any(r => range.Key > r.Start && range.Key <= r.End))
                {
                    /** Block already added */
                    continue;
                }

                returnValue[range.Key] = range.Value;
            }

            return returnValue;
        }

        /// <summary>
        /// Finds where a replaced block starts in the original by matching the run of " ;Indicator"
        /// lines just above the block's first line in the edited list. Returns 0 when no anchor
        /// exists at or above the last occurrence of firstElement, or when the anchor run is not
        /// found in the original.
        /// </summary>
        private int StartIndexOfReplacedBlock(List<string> origin, IList<string> manipulated, string firstElement)
        {
            var backwards = new List<string>(manipulated);
            backwards.Reverse();
            var resultIndex = backwards.IndexOf(firstElement);
            var blockOrigin = backwards.Skip(resultIndex).FirstOrDefault(
                s => s != FileManipulationHistoryConstants.PlaceHolderMarkerCombination && s.EndsWith(" ;Indicator"));

            if (blockOrigin == null)
            {
                return 0;
            }

            // The number of anchor lines examined scales with file size: 55 lines give 55 * 0.1 =
            // 5.5, rounded to 6, and 40 lines or fewer use 4. TakeWhile stops after index range,
            // so up to range + 1 lines are taken.
            var range = origin.Count > 40
                            ? Math.Round(origin.Count * 0.1, MidpointRounding.AwayFromZero)
                            : 4;

            var indexOfFirstManipulatedLine = manipulated.IndexOf(firstElement);
            var lastManipulatedLines = manipulated.Take(indexOfFirstManipulatedLine).ToList();
            lastManipulatedLines.Reverse();
            var lastManipulatedLinesWithinRange = lastManipulatedLines.TakeWhile(
                (s, i) => s.EndsWith(" ;Indicator") && i <= range && i < indexOfFirstManipulatedLine).ToList();

            // Restored to file order before matching, and the second of any two adjacent markers
            // is removed from the sequence.
            lastManipulatedLinesWithinRange.Reverse();
            var removedElementIndex = IndexOfRemovedElement(lastManipulatedLinesWithinRange);
            if (removedElementIndex > 0)
            {
                lastManipulatedLinesWithinRange.RemoveAt(removedElementIndex);
            }

            var firstMatchingRangeIndex = this.FirstIndexOfRange(origin, lastManipulatedLinesWithinRange);
            // Clamped because FirstIndexOfRange returns the position after the match, which equals
            // origin.Count when the anchors end the original.
            firstMatchingRangeIndex = firstMatchingRangeIndex < origin.Count ? firstMatchingRangeIndex : origin.Count - 1;

            if (firstMatchingRangeIndex == -1)
            {
                return 0;
            }

            // A marker at that position is stepped over, so the block starts on the following
            // line.
            if (origin[firstMatchingRangeIndex] == FileManipulationHistoryConstants.PlaceHolderMarkerCombination)
            {
                return firstMatchingRangeIndex + 1;
            }

            return firstMatchingRangeIndex;
        }

        /// <summary>
        /// Returns the index just after the first occurrence of range in origin, e.g. origin [a, b,
        /// c, d] with range [b, c] gives 3, or -1 if absent. An empty range matches at 0.
        /// </summary>
        private int FirstIndexOfRange(List<string> origin, List<string> range)
        {
            for (int i = 0; i < origin.Count; i++)
            {
                if (origin.Skip(i).Take(range.Count).SequenceEqual(range))
                {
                    return i + range.Count; /** Maybe this was our Searched Index. */
                }
            }

            return -1;
        }

        /// <summary>
        /// Counterpart of StartIndexOfReplacedBlock: finds the first " ;Indicator" line after the
        /// block's last line in the edited list. It returns the original line just before that
        /// anchor, searching the original from startIndex. Without an anchor, the block runs to the
        /// last non-marker line of the original.
        /// </summary>
        private int EndIndexOfReplacedBlock(List<string> origin, List<string> manipulated, string lastElement, int startIndex)
        {
            var indexOfLastChange = manipulated.IndexOf(lastElement, startIndex + 1);
            var blockOrigin = manipulated.Skip(indexOfLastChange + 1).FirstOrDefault(
                s => s != FileManipulationHistoryConstants.PlaceHolderMarkerCombination && s.EndsWith(" ;Indicator"));

            if (blockOrigin == null)
            {
                return origin.FindLastIndex(s => s != FileManipulationHistoryConstants.PlaceHolderMarkerCombination);
            }

            var endIndex = origin.IndexOf(blockOrigin, startIndex) - 1;
            if (endIndex < 0)
            {
                return 0;
            }

            // A marker directly before the anchor is left outside the block.
            if (origin[endIndex] == FileManipulationHistoryConstants.PlaceHolderMarkerCombination)
            {
                return endIndex - 1;
            }

            return endIndex;
        }

        /// <summary>
        /// Inserts a ;FOLD line before the change and a ;ENDFOLD line after it into the given list
        /// and returns that same list.
        /// </summary>
        private IList<string> AddBlockMarker(IList<string> manipulated, FileManipulationDifference changedValue)
        {
            var changedNewAsList = changedValue.ManipulatedValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var originLineDifference = 0;

            var hasOriginBlockAdded = changedNewAsList.First().StartsWith("[") && changedNewAsList.First().EndsWith("]");
            // Blank lines at the start and end of the change, dropped by the first split, are put
            // back so the block covers them. originLineDifference (leading minus trailing) widens
            // or narrows the scan for blank lines below.
            if (!hasOriginBlockAdded)
            {
                var stringArray = changedValue.ManipulatedValue.Split(new[] { "\r\n" }, StringSplitOptions.None);
                var enumerablePrefix = stringArray.TakeWhile(string.IsNullOrEmpty).ToList();
                var prefixCount = enumerablePrefix.Count;
                var enumerableSufix = stringArray.Reverse().TakeWhile(string.IsNullOrEmpty).ToList();
                var sufixCount = enumerableSufix.Count;

                changedNewAsList.InsertRange(0, enumerablePrefix);
                changedNewAsList.AddRange(enumerableSufix);
                originLineDifference = prefixCount - sufixCount;
            }

            var changedAsArray = changedNewAsList.ToArray();
            var leadingBlankCount = changedAsArray.TakeWhile(string.IsNullOrEmpty).Count();
            // The start position is the first non-blank line of the change in the edited list,
            // moved up by the number of leading blank lines.
            var index = manipulated.IndexOf(changedAsArray.First(l => !string.IsNullOrEmpty(l))) - leadingBlankCount;

            if (StartsWithBlockAdd(changedAsArray.First()) && EndsWithBlockEnd(changedAsArray.Last()))
            {
                /** Beginning and Ending lines of the to add block are already present in source, so do nothing */
                return manipulated;
            }

            var fileManipulationBlockEnd = string.Format("{0} ({1})", ";ENDFOLD", this.fileManipulationIdentifier).Trim();
            var fileManipulationBlockStart = string.Format(";FOLD {0}", this.fileManipulationIdentifier).Trim();

            // When the change reaches the last line, the end marker is appended rather than
            // inserted.
            if (index + 1 >= manipulated.Count)
            {
                manipulated.Add(fileManipulationBlockEnd);
            }
            else
            {
                var extendingLines = 0;
                var blockAddedLineCount = changedAsArray.Length;
                var endIndex = index + blockAddedLineCount - 1;

                // The bound grows with extendingLines, so each blank line found inside the block
                // extends the scan by one and pushes the end marker further down. Blank lines at
                // the first or last position are not counted unless the change starts with a
                // bracketed header.
                for (int i = index; i < index + blockAddedLineCount + extendingLines + originLineDifference; i++)
                {
                    if ((!(i == index || i == endIndex) || hasOriginBlockAdded) && string.IsNullOrEmpty(manipulated[i]))
                    {
                        /** Lines added at beginning or end do not add up to new line count. */
                        extendingLines++;
                    }
                }

                manipulated.Insert(index + blockAddedLineCount + extendingLines, fileManipulationBlockEnd);
            }

            // The start marker is inserted last so that its insertion does not shift the end
            // marker's computed position.
            manipulated.Insert(index, fileManipulationBlockStart);

            return manipulated;
        }

        /// <summary>
        /// Builds the removal entry for the adjacent marker pair ending at index: the key is
        /// ";Removed" plus the identifier, and the value is a slice of original lines.
        /// </summary>
        private KeyValuePair<string, string> RemovedChangedValueByNew(List<string> origin, IList<string> manipulated, int index)
        {
            var nextManipulatedString = manipulated.Where((m, i) => i >= index && m != FileManipulationHistoryConstants.PlaceHolderMarkerCombination).FirstOrDefault();
            var nextManipulatedStringWasBlockEnd = !string.IsNullOrEmpty(nextManipulatedString) && nextManipulatedString.StartsWith(";ENDFOLD");
            var blockOriginPart = index >= 2 && origin[index - 2].StartsWith(";FOLD");
            // When the first non-marker line after the pair starts with ;ENDFOLD and the original
            // has a ;FOLD line two positions earlier, the slice starts 2 lines earlier and is 2
            // lines longer.
            var differenceToRealIndex = nextManipulatedStringWasBlockEnd && blockOriginPart ? 2 : 0;

            var addedChanges = GetAddedChangesCount(manipulated.ToList().Take(index).ToList());
            // The slice length is the distance from index to where the next surviving edited line
            // sits in the original, adjusted by the added-line count before index. When index is
            // the last position, index itself is used.
            var nextIndex = index + 1 < manipulated.Count ? origin.IndexOf(nextManipulatedString, index) - index + differenceToRealIndex : index;

            var takingIndex = nextIndex + addedChanges - 1;

            var originalLines = origin.Skip(index - addedChanges - differenceToRealIndex).Take(takingIndex + differenceToRealIndex);

            /** As the differenceToRealIndex can be 2 the FOLD and ENDFOLD can be removed so that this changedValue matches the Start of the block. */
            return new KeyValuePair<string, string>(
                string.Format("{0} {1}", ";Removed", this.fileManipulationIdentifier).Trim(),
                string.Join(Environment.NewLine, originalLines.ToArray()));
        }
    }
}
