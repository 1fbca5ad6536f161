/*
 * Rebuilds history for CutSection actions during a non-undo merge. For each INI CutSection action,
 * it finds the cut section's header and body lines in the original content and records a
 * ChangedValuePair that maps a ";Removed section [header]" line to the restored text. That marker
 * line is inserted into the manipulated content before the section that followed the cut one in
 * the original, ignoring other cut sections. If that section is gone, it goes before the section
 * after the one that preceded it; if neither is found, it is appended. TargetFileChanges and
 * ManipulatedFileContent are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.FileManipulationHistoryDifferClasses
{
	/// <summary>
	/// Implements the CutSectionDiffer.
	/// </summary>
	public class CutSectionDiffer : IFileManipulationDiffer
	{
		private readonly ILogger logger;

		/// <summary>
		/// Initializes a new instance of the <see cref="CutSectionDiffer"/> class.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="logger"/> is null.</exception>
		public CutSectionDiffer([NotNull] ILogger logger)
		{
			if (logger is null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			this.logger = logger;
		}

		/// <inheritdoc />
		public void Merge(MergeContext mergeContext)
		{
			// When undoing there is nothing to restore, so the merge leaves the context unchanged.
			if (mergeContext.HistoryMergeMode == HistoryMergeMode.Undo)
			{
				this.logger.WriteInfo("Nothing to merge for CutSection because it is uninstall.");
				return;
			}

			if (mergeContext.XchgFileInputActions.All(info => info.Type != XchgInputActionType.CutSection))
			{
				this.logger.WriteInfo("No CutSection in action.");
				return;
			}

			// Only INI actions of type CutSection are handled; every other action type is ignored
			// here.
			foreach (var actionInfo in mergeContext.XchgFileInputActions.OfType<IniFileXchgFileInputAction>()
												   .Where(actionInfo => actionInfo.Type == XchgInputActionType.CutSection))
			{
				// A fresh copy of the original lines on each pass, so indexes refer to the
				// unmodified original.
				var originSections = mergeContext.OriginalFileContent.ToList();
				var cutSection = FindSection(originSections, actionInfo.Section);

				var index = originSections.IndexOf(cutSection);
				// FindSection returns an empty string when no line contains the section text, so
				// the log message then shows an empty name.
				if (string.IsNullOrEmpty(cutSection) || index < 0)
				{
					this.logger.WriteInfo("Section {0} not found for CutSection merge.".FormatInvariant(cutSection));
					continue;
				}

				// The section ends at the next header, or at the end of the file if none follows.
				var indexOfNextSection = originSections.FindIndex(index + 1, item => Regex.IsMatch(item, FileManipulationHistoryConstants.IsSectionRegex));

				if (indexOfNextSection < 0)
				{
					indexOfNextSection = originSections.Count;
				}

				var lengthOfSection = indexOfNextSection - index;
				var lineToRestore = originSections.Skip(index) // start from the section name
												  .Take(lengthOfSection)
												  .ToList();

				// The header line itself is part of the marker, e.g. ";Removed section [Foo]".
				var changeValue = FileManipulationHistoryConstants.RemovedMarker + " section " + lineToRestore.First();
				var placeHoldingString = FileManipulationHistoryConstants.EmptyLinePlaceHolder + FileManipulationHistoryConstants.Marker;
				// Lines that start with the empty-line placeholder plus marker are dropped, and
				// the remaining " ;Indicator" markers are stripped, before the lines are joined
				// with newlines.
				var replacedValue = string.Join(Environment.NewLine, lineToRestore.Where(line => !line.StartsWith(placeHoldingString)).ToArray()).Replace(FileManipulationHistoryConstants.Marker, string.Empty);
				mergeContext.TargetFileChanges.ChangedValues.Add(new ChangedValuePair
				{
					FileManipulationValue = changeValue,
					ReplacedValue = replacedValue
				});

				// Inserting into this list changes the merge context's manipulated content
				// directly.
				var manipulatedFileSections = mergeContext.ManipulatedFileContent;
				if (TryGetNextSection(originSections, manipulatedFileSections, mergeContext.XchgFileInputActions.OfType<IniFileXchgFileInputAction>(), cutSection,
									  out var nextSection))
				{
					var targetFileLlineIndex = manipulatedFileSections.IndexOf(nextSection);
					for (; targetFileLlineIndex > 0 && manipulatedFileSections[targetFileLlineIndex - 1].StartsWith(FileManipulationHistoryConstants.BlockAddStart);
						targetFileLlineIndex--) 
					{
					}

					manipulatedFileSections.Insert(targetFileLlineIndex, changeValue);
				}
				else
				{
					// No anchor section was found, so the marker goes at the end.
					manipulatedFileSections.Add(changeValue);
				}
			}
		}

		/// <summary>
		/// Finds the first line that contains the text anywhere, so "Foo" also matches a line with
		/// "FooBar". It then walks upward to the nearest header, which may be that line itself. If
		/// nothing matches, FindIndex gives -1, the loop never runs and the result is empty.
		/// </summary>
		private static string FindSection(List<string> originalFileContent, string cutSection)
		{
			var indexOfClosestOccurrance = originalFileContent.FindIndex(line => line.Contains(cutSection));
			for (var clampedIndex = indexOfClosestOccurrance; clampedIndex > -1; clampedIndex--)
			{
				if (Regex.IsMatch(originalFileContent[clampedIndex].Trim(), FileManipulationHistoryConstants.IsSectionRegex))
				{
					return originalFileContent[clampedIndex];
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// An exact match against a full header line, unlike the substring search in FindSection.
		/// </summary>
		private static bool IsSection(string cutSection, List<string> originSections)
		{
			return originSections.Contains(cutSection);
		}

		/// <summary>
		/// Finds an existing header in the manipulated content to insert before. Example: original
		/// [A][B][C] with B cut; if the target still has [C], the result is [C]. If the target has
		/// [A][D] but no [C], the result is [D].
		/// </summary>
		private static bool TryGetNextSection(List<string> originalFileContent, IEnumerable<string> manipulatedFileContent,
											  IEnumerable<IniFileXchgFileInputAction> inputActions, string currentSectionIdentifier, out string nextSection)
		{
			var sectionBeforeCurrentSection = string.Empty;
			var sectionAfterCurrentSection = string.Empty;
			nextSection = string.Empty;

			// Only header lines take part in locating neighbours.
			var originSections = originalFileContent.Where(line => Regex.IsMatch(line, FileManipulationHistoryConstants.IsSectionRegex)).ToList();
			var cutSections = GetCutSections(originalFileContent, inputActions, originSections);
			// Other cut sections are removed so that a neighbour is never a section that was
			// itself cut; the current section is kept so it can be located.
			var originSectionsWithoutCut = originSections.Where(line => line.Contains(currentSectionIdentifier) || !cutSections.Contains(line)).ToList();

			var indexOfCurrentSection = originSectionsWithoutCut.IndexOf(currentSectionIdentifier);
			if (HasSectionAfterCurrentSection(indexOfCurrentSection, originSectionsWithoutCut))
			{
				sectionAfterCurrentSection = originSectionsWithoutCut[indexOfCurrentSection + 1];
			}

			if (HasSectionBeforeCurrentSection(indexOfCurrentSection))
			{
				sectionBeforeCurrentSection = originSectionsWithoutCut[indexOfCurrentSection - 1];
			}

			var targetFileSections = manipulatedFileContent.Where(line => Regex.IsMatch(line, FileManipulationHistoryConstants.IsSectionRegex)).ToList();
			// The following section is preferred; an empty neighbour string only matches if a
			// header line is empty.
			if (targetFileSections.Contains(sectionAfterCurrentSection))
			{
				nextSection = sectionAfterCurrentSection;
			}
			else if (targetFileSections.Contains(sectionBeforeCurrentSection))
			{
				// The variable is reused for the position of the preceding section in the target
				// headers.
				indexOfCurrentSection = targetFileSections.IndexOf(sectionBeforeCurrentSection);
				if (indexOfCurrentSection < targetFileSections.Count - 1)
				{
					// Every entry is already a header, so this finds the entry right after the
					// preceding section.
					var indexOfNextSection = targetFileSections.FindIndex(indexOfCurrentSection + 1, item => Regex.IsMatch(item, FileManipulationHistoryConstants.IsSectionRegex));

					if (indexOfNextSection > 0)
					{
						nextSection = targetFileSections[indexOfNextSection];
					}
				}
			}

			// Success means a non-empty anchor header was chosen.
			return !string.IsNullOrEmpty(nextSection);
		}

		private static bool HasSectionBeforeCurrentSection(int index)
		{
			return index > 0;
		}

		private static bool HasSectionAfterCurrentSection(int index, List<string> originSectionsWithoutCut)
		{
			return index < originSectionsWithoutCut.Count - 1;
		}

		/// <summary>
		/// Only actions whose Section text is not already a full header line are resolved through
		/// FindSection and added; unresolved ones are left out.
		/// </summary>
		private static List<string> GetCutSections(List<string> originalFileContent, IEnumerable<IniFileXchgFileInputAction> inputActions, List<string> originSections)
		{
			var cutSections = new List<string>();

			foreach (var inputAction in inputActions.Where(inputAction => inputAction.Type == XchgInputActionType.CutSection))
			{
				if (!IsSection(inputAction.Section, originSections))
				{
					var findSection = FindSection(originalFileContent, inputAction.Section);
					if (!string.IsNullOrEmpty(findSection))
					{
						cutSections.Add(findSection);
					}
				}
			}

			return cutSections;
		}
	}
}
