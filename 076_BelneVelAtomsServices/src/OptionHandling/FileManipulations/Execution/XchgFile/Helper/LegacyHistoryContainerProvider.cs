/*
 * Turns legacy file-manipulation history entries (those with no schema version) into history
 * containers that the newer undo/installation logic can read, mostly as a serialized
 * single-element list of history values. The insert-replace, insert-undo and replace-undo paths
 * also rewrite the shared data context's TargetFileContent: they find a block framed by the legacy
 * action marker, or by a marker rebuilt from the What-file content, and swap it for the same lines
 * framed by the context's current action marker. TryHandleLegacyHistoryBlock drives that rewrite,
 * going through GetLegacyBlockToReplace, then GenerateNewBlockUnderstandableForNewMechanism, then
 * ReplaceLegacyBlock. Callers that read TargetFileContent afterwards see the converted file.
 */
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
	public class LegacyHistoryContainerProvider : ILegacyHistoryContainerProvider
	{
		private readonly IActionMarkerCreator actionMarkerCreator;
		private readonly IActionUtilities actionUtilities;
		private readonly ILogger logger;

		/// <summary>
		/// Only the logger is checked for null; the two utility dependencies are stored as given.
		/// </summary>
		public LegacyHistoryContainerProvider(IActionUtilities actionUtilities, IActionMarkerCreator actionMarkerCreator, [NotNull] ILogger logger)
		{
			if (logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			this.actionUtilities = actionUtilities;
			this.actionMarkerCreator = actionMarkerCreator;
			this.logger = logger;
		}

		/// <summary>
		/// Builds the undo history for a cut action from the single legacy entry marked as removed,
		/// keeping its marker and the removed text.
		/// </summary>
		public ILegacyHistoryContainer GetCutUndoContainer(IList<ChangedValuePair> legacyHistoryEntries)
		{
			var legacyHistoryContainer = new LegacyHistoryContainer();
			// Single throws if there are no legacy entries starting with ";removed" (any case) or
			// more than one.
			var legacyHistory = legacyHistoryEntries.Where(x => x.HistorySchemaVersion == null).Single(x => x.FileManipulationValue.ToLowerInvariant().StartsWith(";removed"));
			var cutUndoHistory = new CutHistoryValue
			{
				Marker = legacyHistory.FileManipulationValue,
				RemovedValue = legacyHistory.ReplacedValue
			};

			// HistoryValue holds the serialized list, not the raw text, so it has the same shape
			// as the containers from the other methods.
			legacyHistoryContainer.HistoryValue = new List<CutHistoryValue>
			{
				cutUndoHistory
			}.SerializeToString();

			return legacyHistoryContainer;
		}

		/// <summary>
		/// Rebuilds the history of an insert/replace installation: locates the legacy entry,
		/// converts its block and records the converted block both as the history value and as the
		/// value before installation.
		/// </summary>
		public ILegacyHistoryContainer GetInsertReplaceInstallationContainer(IActionExecutionDataContext actionExecutionDataContext, FileManipulationActionExecutionResult result, IList<ChangedValuePair> legacyHistoryEntries)
		{
			var legacyHistory = this.GetLegacyHistory(actionExecutionDataContext, legacyHistoryEntries);
			// A missing entry is logged at Info level and yields an empty container instead of an
			// exception.
			if (legacyHistory == null)
			{
				var errorMessage = Resources.LegacyHistoryForReplaceInsertNotFound.FormatInvariant(actionExecutionDataContext.Action.ActionName);
				this.actionUtilities.TryLog(this.logger, MessageSeverity.Info, result.FileManipulationErrors, actionExecutionDataContext.TargetFilePath, actionExecutionDataContext.FileManipulationIdentifier, errorMessage);

				return new LegacyHistoryContainer();
			}

			// Splitting on both the platform newline and a bare "\n" handles stored text written
			// with either line ending.
			var originalBlockLines = new List<string>(legacyHistory.ReplacedValue.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None));
			// The lines come from the history entry, but any match is replaced inside the
			// context's TargetFileContent, so the target file is updated as a side effect.
			var newBlock = this.TryHandleLegacyHistoryBlock(actionExecutionDataContext, originalBlockLines);

			var legacyHistoryContainer = new LegacyHistoryContainer();
			// An empty result means no block framed by either marker was found, and the container
			// is returned without a history value.
			if (string.IsNullOrEmpty(newBlock))
			{
				return legacyHistoryContainer;
			}

			var historyValueSegmentContainer = new BaseHistoryContainer
			{
				HistoryValue = newBlock,
				ValueBeforeInstallation = newBlock
			};

			var serializedHistoryValue = new List<BaseHistoryContainer>
			{
				historyValueSegmentContainer
			}.SerializeToString();

			legacyHistoryContainer.HistoryValue = serializedHistoryValue;

			return legacyHistoryContainer;
		}

		/// <summary>
		/// Returns the first history entry's replaced text with the legacy fold and endfold lines
		/// removed, leaving only the section body.
		/// </summary>
		public ILegacyHistoryContainer GetInsertSectionContainer(IActionExecutionDataContext dataContext, IList<ChangedValuePair> legacyHistoryEntries)
		{
			var legacyActionMarker = this.actionMarkerCreator.CreateLegacyActionMarker(dataContext);

			// First throws when the list is empty, and it takes the first entry whether or not it
			// is a legacy one.
			var history = legacyHistoryEntries.First().ReplacedValue;
			// Splitting on each newline character and dropping empty entries also removes blank
			// lines from the section.
			var lines = history.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
			// Only lines exactly equal to a marker are dropped; a marker with extra spaces stays
			// in the result.
			lines = lines
				.Where(line => line != legacyActionMarker.Fold && line != legacyActionMarker.Endfold)
				.ToList();

			var strippedSectionHistory = string.Join(Environment.NewLine, lines.ToArray());
			var legacyHistoryContainer = new LegacyHistoryContainer
			{
				HistoryValue = strippedSectionHistory
			};

			return legacyHistoryContainer;
		}

		/// <summary>
		/// Converts a legacy-marked block in the target file for an insert undo and returns a
		/// container holding only the current begin/end markers, flagged as executed on install.
		/// </summary>
		public ILegacyHistoryContainer GetInsertUndoContainer(IActionExecutionDataContext actionExecutionDataContext)
		{
			// Other action types get null, not an empty container.
			if (!(actionExecutionDataContext.Action is IniFileXchgFileInputAction action))
			{
				return null;
			}

			// Only the part of the file bounded by the action's Afters and Befores anchors is
			// searched.
			var effectiveLines = new List<string>(this.actionUtilities.GetSpecificBlock(actionExecutionDataContext.TargetFileContent, action.Afters, action.Befores).Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None));
			var actionHasOnlyBefore = HasOnlyBefore(actionExecutionDataContext);
			// With only Before anchors, the lines are reversed so the search for the block starts
			// next to the anchor; GetLegacyBlockToReplace reverses the found block back into file
			// order.
			if (actionHasOnlyBefore)
			{
				effectiveLines.Reverse();
			}

			// The returned block is ignored; this call is made only for its rewrite of
			// TargetFileContent.
			this.TryHandleLegacyHistoryBlock(actionExecutionDataContext, effectiveLines, actionHasOnlyBefore);
			var historyValueSegmentContainer = new BaseHistoryContainer
			{
				BeginMarker = actionExecutionDataContext.ActionMarker.Fold,
				EndMarker = actionExecutionDataContext.ActionMarker.Endfold,
				HasBeenExecutedOnInstall = true,
			};

			var serializedHistoryValue = new List<BaseHistoryContainer>
			{
				historyValueSegmentContainer
			}.SerializeToString();

			return new LegacyHistoryContainer
			{
				HistoryValue = serializedHistoryValue,
			};
		}

		/// <summary>
		/// Records the replace-undo history for the entry at this action's index: the manipulation
		/// value as history and the replaced value as the value before installation.
		/// </summary>
		public ILegacyHistoryContainer GetReplaceUndoContainer(IActionExecutionDataContext actionExecutionDataContext, FileManipulationActionExecutionResult result, IList<ChangedValuePair> legacyHistoryEntries)
		{
			var legacyHistoryContainer = new LegacyHistoryContainer();

			// ElementAt uses the raw index over every entry, legacy or not, and throws when the
			// index is past the end.
			var originalBlock = legacyHistoryEntries.ElementAt(actionExecutionDataContext.ActionIndex);

			// The conversion runs on the whole target file before the empty check below, so the
			// file is rewritten even when an empty container is returned.
			this.TryHandleLegacyHistoryBlock(actionExecutionDataContext, actionExecutionDataContext.TargetFileContent);

			if (string.IsNullOrEmpty(originalBlock.ReplacedValue))
			{
				var errorMessage = Resources.LegacyHistoryForReplaceOnValueBeforeInstallationNotFound.FormatInvariant(actionExecutionDataContext.Action.ActionName);
				this.actionUtilities.TryLog(this.logger, MessageSeverity.Info, result.FileManipulationErrors, actionExecutionDataContext.TargetFilePath, actionExecutionDataContext.FileManipulationIdentifier, errorMessage);

				return legacyHistoryContainer;
			}

			var historyValueSegmentContainer = new BaseHistoryContainer
			{
				BeginMarker = actionExecutionDataContext.ActionMarker.Fold,
				EndMarker = actionExecutionDataContext.ActionMarker.Endfold,
				HistoryValue = originalBlock.FileManipulationValue,
				ValueBeforeInstallation = originalBlock.ReplacedValue,
				HasBeenExecutedOnInstall = true
			};

			var serializedHistoryValue = new List<BaseHistoryContainer>
			{
				historyValueSegmentContainer
			}.SerializeToString();

			legacyHistoryContainer.HistoryValue = serializedHistoryValue;
			return legacyHistoryContainer;
		}

		/// <summary>
		/// Joins the replaced values of entries whose value actually changed into OriginValue, one
		/// per line with a trailing newline each; an empty list gives an empty string.
		/// </summary>
		public ILegacyHistoryContainer GetChangeValueContainer(IList<ChangedValuePair> legacyHistoryEntries)
		{
			var legacyHistoryContainer = new LegacyHistoryContainer();
			var history = string.Empty;
			foreach (var changedValuePair in legacyHistoryEntries.Where(h => !string.IsNullOrEmpty(h.ReplacedValue)))
			{
				if (this.actionUtilities.HasValueChanged(changedValuePair.ReplacedValue, changedValuePair.FileManipulationValue))
				{
					history += changedValuePair.ReplacedValue + Environment.NewLine;
				}
			}

			legacyHistoryContainer.OriginValue = history;
			return legacyHistoryContainer;
		}

		/// <summary>
		/// True only for an IniFileXchgFileInputAction with no Afters and at least one Before.
		/// </summary>
		private static bool HasOnlyBefore(IActionExecutionDataContext actionExecutionDataContext)
		{
			if (!(actionExecutionDataContext.Action is IniFileXchgFileInputAction action))
			{
				return false;
			}

			return !action.Afters.Any() && action.Befores.Any();
		}

		/// <summary>
		/// Joins file and block into strings, replaces every occurrence of the block with the new
		/// block, then splits back into lines; a new block with embedded newlines becomes several
		/// lines.
		/// </summary>
		private static List<string> ReplaceLegacyBlock(IEnumerable<string> targetFileContent, IEnumerable<string> legacyTargetBlock, string newBlock)
		{
			var legacyBlockString = string.Join(Environment.NewLine, legacyTargetBlock.ToArray());
			var newTargetFileContent = string.Join(Environment.NewLine, targetFileContent.ToArray());

			return newTargetFileContent.Replace(legacyBlockString, newBlock)
				.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None)
				.ToList();
		}

		/// <summary>
		/// Replaces legacy folds with the current marker's folds, then adds the current marker only
		/// if it is still absent, so a block that already has the new folds is not wrapped twice.
		/// </summary>
		private string GenerateNewBlockUnderstandableForNewMechanism(IActionExecutionDataContext dataContext, List<string> legacyBlockToReplace)
		{
			var newBlock = string.Join(Environment.NewLine, legacyBlockToReplace.ToArray());
			var legacyActionMarker = this.actionMarkerCreator.CreateLegacyActionMarker(dataContext);
			if (this.actionUtilities.WhatFileContainsFolds(legacyActionMarker, newBlock))
			{
				newBlock = string.Join(Environment.NewLine, this.actionUtilities.ReplaceFolds(legacyBlockToReplace.ToList(), dataContext.ActionMarker).ToArray());
			}

			if (!this.actionUtilities.WhatFileContainsFolds(dataContext.ActionMarker, newBlock))
			{
				newBlock = this.actionUtilities.AddMarkerToWhatFileContent(dataContext.ActionMarker, newBlock);
			}

			return newBlock;
		}

		/// <summary>
		/// Looks for the block under the legacy marker first and falls back to a marker built from
		/// the What-file content; an empty list means neither matched.
		/// </summary>
		private List<string> GetLegacyBlockToReplace(IActionExecutionDataContext dataContext, List<string> specificBlock, bool isOnlyBefore = false)
		{
			var legacyActionMarker = this.actionMarkerCreator.CreateLegacyActionMarker(dataContext);
			var legacyBlockToReplace = this.actionUtilities.GetTargetFileBlock(legacyActionMarker, specificBlock, isOnlyBefore).ToList();
			if (legacyBlockToReplace.Any())
			{
				// Undoes the reversal that GetInsertUndoContainer applies to Before-only input, so
				// the block matches the file text in its real order.
				if (isOnlyBefore)
				{
					legacyBlockToReplace.Reverse();
				}

				return legacyBlockToReplace;
			}

			var newActionMarker = this.actionUtilities.CreateActionMarkerFromWhatFileContent(dataContext);
			if (newActionMarker == null)
			{
				return new List<string>();
			}

			legacyBlockToReplace = this.actionUtilities.GetTargetFileBlock(newActionMarker, specificBlock, isOnlyBefore).ToList();
			if (!legacyBlockToReplace.Any())
			{
				return new List<string>();
			}

			if (isOnlyBefore)
			{
				legacyBlockToReplace.Reverse();
			}

			return legacyBlockToReplace;
		}

		/// <summary>
		/// Chooses between positional lookup and a search over the legacy entries.
		/// </summary>
		private ChangedValuePair GetLegacyHistory(IActionExecutionDataContext actionExecutionDataContext, IList<ChangedValuePair> legacyHistoryEntries)
		{
			var legacyHistories = legacyHistoryEntries.Where(x => x.HistorySchemaVersion == null).ToList();
			// A count that differs from MaxActionsCount means the entries no longer line up with
			// actions; for example, 2 legacy entries against 3 actions sends the lookup to
			// GetRepairedHistory.
			var areLegacyHistoriesRepaired = legacyHistories.Count != actionExecutionDataContext.MaxActionsCount;
			if (areLegacyHistoriesRepaired)
			{
				return this.GetRepairedHistory(actionExecutionDataContext, legacyHistories);
			}

			// When counts match, the entry at ActionIndex belongs to this action.
			return legacyHistories.ElementAt(actionExecutionDataContext.ActionIndex);
		}

		private ChangedValuePair GetRepairedHistory(IActionExecutionDataContext actionExecutionDataContext, IEnumerable<ChangedValuePair> legacyHistories)
		{   // if the markers are not legacy we should try the new repaired legacy markers
			// Returns the first entry whose replaced text contains a block framed by the What-file
			// marker; entries with no text or no match are skipped.
			foreach (var legacyHistory in legacyHistories)
			{
				if (string.IsNullOrEmpty(legacyHistory.ReplacedValue))
				{
					continue;
				}

				var legacyHistoryLines = legacyHistory.ReplacedValue.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None).ToList();
				var newAactionMarker = this.actionUtilities.CreateActionMarkerFromWhatFileContent(actionExecutionDataContext);
				if (newAactionMarker == null)
				{
					continue;
				}

				var legacyBlockToReplace = this.actionUtilities.GetTargetFileBlock(newAactionMarker, legacyHistoryLines, false).ToList();
				if (!legacyBlockToReplace.Any())
				{
					continue;
				}

				var newBlock = string.Join(Environment.NewLine, legacyBlockToReplace.ToArray());
				// The returned pair carries only the found block as ReplacedValue; its other
				// properties are left unset.
				return new ChangedValuePair
				{
					ReplacedValue = newBlock
				};
			}

			return null;
		}

		/// <summary>
		/// Returns the converted block, or an empty string when no block was found, in which case
		/// TargetFileContent is left as it was.
		/// </summary>
		private string TryHandleLegacyHistoryBlock(IActionExecutionDataContext dataContext, List<string> contentToLookIn, bool isOnlyBefore = false)
		{
			var legacyBlockToReplace = this.GetLegacyBlockToReplace(dataContext, contentToLookIn, isOnlyBefore);
			if (!legacyBlockToReplace.Any())
			{
				return string.Empty;
			}

			var newBlock = this.GenerateNewBlockUnderstandableForNewMechanism(dataContext, legacyBlockToReplace);
			// The target file content is replaced by the rewritten line list, which every later
			// reader of the context sees.
			dataContext.TargetFileContent = ReplaceLegacyBlock(dataContext.TargetFileContent, legacyBlockToReplace, newBlock);

			return newBlock;
		}
	}
}
