namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

	/// <summary>
	/// Undoes one recorded change on a copy of the file lines. The kind of change is chosen from
	/// whether the recorded value is a ;FOLD to ;ENDFOLD block, whether a replaced value exists,
	/// and whether the value starts with ";Removed".
	/// </summary>
	public class FileManipulationHistoryRestorer : IFileManipulationHistoryRestorer
	{
		/// <summary>
		/// Restores a history action content based on full history part.
		/// </summary>
		/// <param name="changedValuePair">History change.</param>
		/// <param name="origin">Full history of history item.</param>
		/// <returns>Manipulated content after history restoration.</returns>
        public List<string> RestoreHistory(
            ChangedValuePair changedValuePair,
            IEnumerable<string> origin)
        {
            List<string> restored = new List<string>(origin);

            // Splitting on both '\r' and '\n' with RemoveEmptyEntries drops blank lines, so the
            // recorded value and the file lines compare line by line without empty entries.
            string[] fileManipulationValueSplit = changedValuePair.FileManipulationValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            // The order of these tests matters. A block with no replaced value was a pure addition
            // and must be checked before the block replacement, which needs a replaced value.
            if (HasFileManipulationAddedNewBlock(changedValuePair, fileManipulationValueSplit))
            {
                RemoveAddedBlock(restored, fileManipulationValueSplit);
            }
            else if (ContainsFileManipulationHistoryBlockToRestore(changedValuePair, fileManipulationValueSplit))
            {
                restored = ReplaceBlock(changedValuePair, restored, fileManipulationValueSplit);
            }
            else if (ContainsFileManipulationHistoryRemovedValue(changedValuePair))
            {
                RestoreRemovedContent(changedValuePair, restored);
            }
            else
            {
                // Anything that is neither a block nor a removal is treated as an in-place line
                // edit.
                RestoreEditContent(changedValuePair, fileManipulationValueSplit, restored);
            }

            return restored;
        }

		/// <summary>
		/// Restores original not manipulated content (use before undo).
		/// </summary>
		/// <param name="changedValuePair">History change for restore.</param>
		/// <param name="manipulatedContent">Contains manipulated file content where history is applied.</param>
		/// <param name="originalContent">Contains original file content.</param>
		/// <returns>Original content for apply undo.</returns>
		public List<string> RestoreOriginalContent(
			ChangedValuePair changedValuePair,
			IList<string> manipulatedContent,
			IList<string> originalContent)
		{
			List<string> originalContentRestored = new List<string>();

			string[] fileManipulationValueSplit = changedValuePair.FileManipulationValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			if (ContainsFileManipulationHistoryBlockToRestore(changedValuePair, fileManipulationValueSplit))
			{
				// Both lists are expected to hold a ;FOLD and ;ENDFOLD pair. The manipulated
				// content must hold one, because its start index is used for Take below.
				StartEndIndex manipulateBlockStartEndIndex = GetBlockStartEndIndex(manipulatedContent);
				StartEndIndex originalBlockStartEndIndex = GetBlockStartEndIndex(originalContent);

				originalContentRestored.AddRange(manipulatedContent.Take(manipulateBlockStartEndIndex.StartIndex));

				// When the original has no fold, the block is located in it by the first and last
				// inner lines of the manipulated block. The manipulated end is moved one past
				// ;ENDFOLD so that the marker line is not copied back.
				if (originalBlockStartEndIndex.StartIndex < 0 && originalBlockStartEndIndex.EndIndex < 0)
				{
					originalBlockStartEndIndex.StartIndex = FindLineIndex(manipulatedContent[manipulateBlockStartEndIndex.StartIndex + 1], originalContent);
					originalBlockStartEndIndex.EndIndex = FindLineIndex(manipulatedContent[manipulateBlockStartEndIndex.EndIndex - 1], originalContent) + 1;
					manipulateBlockStartEndIndex.EndIndex = manipulateBlockStartEndIndex.EndIndex + 1;
				}

				originalContentRestored.AddRange(originalContent.Skip(originalBlockStartEndIndex.StartIndex).Take(originalBlockStartEndIndex.EndIndex - originalBlockStartEndIndex.StartIndex));
				originalContentRestored.AddRange(manipulatedContent.Skip(manipulateBlockStartEndIndex.EndIndex));
			}
			else
			{
				// The recorded value must match a whole line that is neither the first nor the
				// last, because the neighbours at index -1 and +1 are read.
				int manipulatedValueIndex = manipulatedContent.IndexOf(changedValuePair.FileManipulationValue);

				originalContentRestored.AddRange(manipulatedContent);

				if (StartsWithBlockAdd(manipulatedContent[manipulatedValueIndex - 1]) &&
					StartsWithBlockEnd(manipulatedContent[manipulatedValueIndex + 1]))
				{
					// The value sits alone inside a fold, so the ;FOLD line, the value and the
					// ;ENDFOLD line, three lines in all, are removed together.
					originalContentRestored.RemoveRange(manipulatedValueIndex - 1, 3);
				}
				else
				{
					// This relies on both lists being aligned by line index at the edited
					// position.
					originalContentRestored[manipulatedValueIndex] = originalContent[manipulatedValueIndex];
				}
			}

			return originalContentRestored;
		}

		/// <summary>
		/// Tests if file manipulation value has removed value in the history.
		/// </summary>
		/// <param name="changedValuePair">History parameter.</param>
		/// <returns>Tests if file manipulation value has removed value in the history.</returns>
		private static bool ContainsFileManipulationHistoryRemovedValue(ChangedValuePair changedValuePair)
		{
			return changedValuePair.FileManipulationValue.StartsWith(";Removed");
		}

		/// <summary>
		/// Tests if file manipulation value has replaced block action.
		/// </summary>
		/// <param name="changedValuePair">Parameter for test.</param>
		/// <param name="fileManipulationValueSplit">Already splitted manipulation value.</param>
		/// <returns>True if has block action, otherwise false.</returns>
		private static bool ContainsFileManipulationHistoryBlockToRestore(ChangedValuePair changedValuePair, string[] fileManipulationValueSplit)
		{
			return !string.IsNullOrEmpty(changedValuePair.ReplacedValue) &&
				StartsWithBlockAdd(fileManipulationValueSplit) && EndsWithBlockEnd(fileManipulationValueSplit);
		}

		/// <summary>
		/// Finds block index.
		/// </summary>
		/// <param name="beginBlock">Finds from content block line content for history lookup.</param>
		/// <param name="originalContent">Target file content without manipulation.</param>
		/// <returns>Block index in original content.</returns>
		private static int FindLineIndex(string beginBlock, IList<string> originalContent)
		{
			for (int lineIndex = 0; lineIndex < originalContent.Count; lineIndex++)
			{
				// Original lines may carry a " ;Indicator" suffix added by an edit restore, so the
				// suffix is stripped before the comparison.
				if (string.Equals(beginBlock, originalContent[lineIndex].Replace(" ;Indicator", string.Empty)))
				{
					return lineIndex;
				}
			}

			return -1;
		}

		/// <summary>
		/// Gets start end index.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <returns>Start and end index of content.</returns>
		private static StartEndIndex GetBlockStartEndIndex(IList<string> content)
		{
			// -1 on both indices means that no marker was found.
			var startEndIndex = new StartEndIndex { StartIndex = -1, EndIndex = -1 };

			for (int lineIndex = 0; lineIndex < content.Count; lineIndex++)
			{
				if (StartsWithBlockAdd(content[lineIndex]))
				{
					startEndIndex.StartIndex = lineIndex;
				}

				if (StartsWithBlockEnd(content[lineIndex]))
				{
					startEndIndex.EndIndex = lineIndex;
				}

				// The scan stops once both markers have been found, and until then later markers
				// overwrite earlier ones.
				if (startEndIndex.StartIndex >= 0 && startEndIndex.EndIndex >= 0)
				{
					break;
				}
			}

			return startEndIndex;
		}

		/// <summary>
		/// Test if file manipulation has added new block.
		/// </summary>
		/// <param name="changedValuePair">History parameter for test.</param>
		/// <param name="fileManipulationValueSplit">Already splitted manipulation value.</param>
		/// <returns>True if has block action, otherwise false.</returns>
		private static bool HasFileManipulationAddedNewBlock(ChangedValuePair changedValuePair, string[] fileManipulationValueSplit)
		{
			return string.IsNullOrEmpty(changedValuePair.ReplacedValue) &&
				   StartsWithBlockAdd(fileManipulationValueSplit) && EndsWithBlockEnd(fileManipulationValueSplit);
		}

		/// <summary>
		/// Restores removed content as undo.
		/// </summary>
		/// <param name="changedValuePair">History content.</param>
		/// <param name="restored">Manipulated content.</param>
		private static void RestoreRemovedContent(ChangedValuePair changedValuePair, List<string> restored)
		{
			// This is a prefix match, so the first line that starts with the ";Removed..." value
			// is replaced by the lines of the replaced value.
			var content = restored.FirstOrDefault(x => x.StartsWith(changedValuePair.FileManipulationValue));

			if (content == null)
			{
				return;
			}

			var index = restored.IndexOf(content);

			if (index < 0)
			{
				return;
			}

			restored.RemoveAt(index);
			restored.InsertRange(index, changedValuePair.ReplacedValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// Removes added block.
		/// </summary>
		/// <param name="restored">Manipulated content.</param>
		/// <param name="fileManipulationValueSplit">Value for remove.</param>
		/// <returns>Block start index.</returns>
		private static int RemoveAddedBlock(List<string> restored, IList<string> fileManipulationValueSplit)
		{
            // Empty lines are removed first, so the indices found below refer to the list without
            // blanks.
            restored.RemoveAll(string.IsNullOrEmpty);

            // The block start may be found either as written or with the " ;Indicator" suffix that
            // RestoreEditContent appends.
            var blockBeginIncluedIndication = restored.FirstOrDefault(x => x == fileManipulationValueSplit.First()) ??
                                        restored.FirstOrDefault(x => x == $"{fileManipulationValueSplit.First()} ;Indicator");
            // This looks for a window whose lines are all contained in the recorded block. Order
            // and duplicates are ignored, because Except works as a set difference.
            var startIndex = CollectionStartIndex(restored, fileManipulationValueSplit.ToList());

            if (startIndex == -1 && blockBeginIncluedIndication == null)
            {
                return -1;
            }

            // The 3-rd block remove variant when there are to FOLD . ENDFOLD pairs one inside another
            if (blockBeginIncluedIndication != null && startIndex == -1)
            {
                startIndex = restored.IndexOf(blockBeginIncluedIndication);
            }

			// The end marker is searched from the start of the list, but RemoveBlock only finds it
			// at or after startIndex.
			var blockEndAction = restored.FirstOrDefault(x => x == fileManipulationValueSplit.Last()) ??
									restored.FirstOrDefault(x => x == $"{fileManipulationValueSplit.Last()} ;Indicator");
			RemoveBlock(restored, blockEndAction, startIndex);

			// A second fold marked with ;Indicator, for example an outer fold around the one just
			// removed, is also removed.
			blockBeginIncluedIndication = restored.FirstOrDefault(x => x == $"{fileManipulationValueSplit.First()} ;Indicator");

			if (blockBeginIncluedIndication == null)
			{
				return startIndex;
			}

			startIndex = restored.IndexOf(blockBeginIncluedIndication);

			// First throws if no line starts with the block end after the first removal.
			var blockEndActionIncludedIndication = restored.Skip(startIndex).First(x => x.StartsWith(fileManipulationValueSplit.Last()));
			RemoveBlock(restored, blockEndActionIncludedIndication, startIndex);

			return startIndex;
		}

		/// <summary>
		/// Removes block from restored or restoredFromHistory list.
		/// </summary>
		/// <param name="restoredFromHistory">Restored or restoredFromHistory list.</param>
		/// <param name="blockEndForRemove">Block end for remove.</param>
		/// <param name="startIndex">Block start index.</param>
		private static void RemoveBlock(List<string> restoredFromHistory, string blockEndForRemove, int startIndex)
		{
			var blockEndActionIndex = restoredFromHistory.IndexOf(blockEndForRemove, startIndex);

			// This removes the lines from startIndex to the end marker inclusive. For example,
			// start 4 and end 7 remove 4 lines. If the end is not found, blockEndActionIndex is -1
			// and nothing is removed.
			for (int lineIndex = 0; lineIndex <= blockEndActionIndex - startIndex; lineIndex++)
			{
				restoredFromHistory.RemoveAt(startIndex);
			}

		    // Removing a block can leave two placeholder lines next to each other, and one of them
		    // is dropped.
		    var doublicatedPlaceHolderStartIndex = DoublicatedPlaceHolderStartIndex(restoredFromHistory);
		    if (doublicatedPlaceHolderStartIndex != -1)
		    {
                restoredFromHistory.RemoveAt(doublicatedPlaceHolderStartIndex);
		    }
		}

        /// <summary>
        /// This returns the first index whose line equals searchFor's first line and where the next
        /// searchFor.Count lines all occur somewhere in searchFor. It returns -1 when there is no
        /// such index.
        /// </summary>
        private static int CollectionStartIndex(IList<string> searchIn, IList<string> searchFor)
        {
            for (int inx = 0; inx < searchIn.Count; inx++)
            {
                if (
                    searchIn[inx].Equals(searchFor.First()) &&
                    searchIn.Count >= searchFor.Count + inx &&
                        !searchIn.Skip(inx).Take(searchFor.Count).Except(searchFor).Any()
                )
                {
                    return inx;
                }
            }

            return -1;
        }

        private static int DoublicatedPlaceHolderStartIndex(List<string> restored)
        {
            var placeHolderLine = FileManipulationHistoryConstants.PlaceHolderMarkerCombination;
            return CollectionStartIndex(restored, new List<string> {placeHolderLine, placeHolderLine});
        }

        /// <summary>
		/// Replaces block content.
		/// </summary>
		/// <param name="changedValuePair">History difference.</param>
		/// <param name="restored">Manipulated content.</param>
		/// <param name="fileManipulationValueSplit">Manipulated block content.</param>
		/// <returns>Restored content.</returns>
		private static List<string> ReplaceBlock(ChangedValuePair changedValuePair, List<string> restored, IList<string> fileManipulationValueSplit)
		{
			// Removes added block.
			var startIndex = RemoveAddedBlock(restored, fileManipulationValueSplit);

			if (startIndex < 0)
			{
				return restored;
			}

            var replacedValueSplit = changedValuePair.ReplacedValue
                                                  .Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            // The original block is inserted where the added block started.
            restored.InsertRange(startIndex, replacedValueSplit);

			return restored;
		}

		/// <summary>
		/// Restores edited lines content.
		/// </summary>
		/// <param name="changedValuePair">Change value.</param>
		/// <param name="fileManipulationValueSplit">File manipulation value.</param>
		/// <param name="restored">Target file content.</param>
		private static void RestoreEditContent(ChangedValuePair changedValuePair, string[] fileManipulationValueSplit, List<string> restored)
		{
			string[] replacedValueSplit = changedValuePair.ReplacedValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			// The n-th recorded line is replaced by the n-th replaced line. Extra recorded lines
			// are only deleted, and only the first occurrence of each line is touched.
			for (int i = 0; i < fileManipulationValueSplit.Length; i++)
			{
				var matchIndex = restored.FirstOrDefault(x => x == fileManipulationValueSplit[i]);

				if (matchIndex != null)
				{
					var index = restored.IndexOf(matchIndex);

					if (index >= 0)
					{
						restored.RemoveAt(index);

						if (i < replacedValueSplit.Length)
						{
							restored.Insert(index, replacedValueSplit[i]);
						}

						// Fold markers next to an edited line get " ;Indicator", so that
						// RemoveAddedBlock and FindLineIndex can recognise them later.
						if (index > 0 && StartsWithBlockAdd(restored[index - 1]))
						{
							restored[index - 1] = $"{restored[index - 1].Trim()} ;Indicator";
						}

						if (index + 1 < restored.Count && StartsWithBlockEnd(restored[index + 1]))
						{
							restored[index + 1] = $"{restored[index + 1].Trim()} ;Indicator";
						}
					}
				}
			}
		}

		/// <summary>
		/// Tests if lines captions starts with new block start.
		/// </summary>
		/// <param name="lines">Content for test.</param>
		/// <returns>Result of test.</returns>
		private static bool StartsWithBlockAdd(IEnumerable<string> lines)
		{
			// First and Last throw on an empty split, for example a recorded value made only of
			// line breaks.
			return StartsWithBlockAdd(lines.First());
		}

		/// <summary>
		/// Tests if line captions starts with block end.
		/// </summary>
		/// <param name="line">Content for test.</param>
		/// <returns>Result of test.</returns>
		private static bool StartsWithBlockEnd(string line)
		{
			return line.TrimStart().StartsWith(";ENDFOLD");
		}

		/// <summary>
		/// Tests if line captions starts with new block start.
		/// </summary>
		/// <param name="line">Content for test.</param>
		/// <returns>Result of test.</returns>
		private static bool StartsWithBlockAdd(string line)
		{
			return line.TrimStart().StartsWith(";FOLD");
		}

		/// <summary>
		/// Tests if lines captions ends with block end.
		/// </summary>
		/// <param name="lines">Content for test.</param>
		/// <returns>Result of test.</returns>
		private static bool EndsWithBlockEnd(IEnumerable<string> lines)
		{
			return StartsWithBlockEnd(lines.Last());
		}

		/// <summary>
		/// Start end index.
		/// </summary>
		private struct StartEndIndex
		{
			internal int StartIndex;
			internal int EndIndex;
		}
	}
}
