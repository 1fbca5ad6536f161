/*
 * A read-only view of one conflict, built from the conflicted groups and optionally the target
 * signals they hit. The error level and resource list come from the first group, so callers set
 * ErrorLevel on the groups before constructing an item. The area text is the overlap of the
 * groups' new ranges, or the span of the target signals when any are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.IoOffset.Enums;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.Properties;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem
{
	public class ConflictItemVm : IConflictItem
	{
		public ConflictItemVm(IList<IKrcGroup> conflictedGroups,
			int maxCountConnections)
		{
			// An empty group list leaves every property at its default, including a null
			// ConflictedGroups.
			if (!conflictedGroups.Any()) return;
			ErrorLevel = conflictedGroups.First().ErrorLevel;
			ResourceListName = conflictedGroups.First().ResourceListName;
			ConflictedGroups = conflictedGroups;
			ConflictMessage = GetConflictMessage(ErrorLevel, maxCountConnections);
			ConflictArea = CalculateConflictArea(conflictedGroups);
			ConflictTargetSignals = new List<IEditableIndex>();
		}

		public ConflictItemVm(IKrcGroup conflictedGroup,
			IList<IEditableIndex> conflictTargetSignals, int maxCountConnections,
			int maxKrcOutConnections) : this(
			new List<IKrcGroup> {conflictedGroup}, maxCountConnections)
		{
			// With no target signals, the area worked out from the groups is kept.
			if (!conflictTargetSignals.Any()) return;
			ConflictArea = CalculateConflictAreaWithTargetSignals(conflictTargetSignals);
			ConflictTargetSignals = conflictTargetSignals;
		}

		public string ConflictArea { get; }
		public PredefinedResourceList ResourceListName { get; }
		public IList<IEditableIndex> ConflictTargetSignals { get; }
		public string ConflictMessage { get; }
		public ErrorLevel ErrorLevel { get; }
		public IEnumerable<IKrcGroup> ConflictedGroups { get; }

		private static string CalculateConflictArea(
			IList<IKrcGroup> conflictedGroups)
		{
			// Taking the largest start and the smallest end gives the overlap. For example, 10..20
			// and 15..30 give "15 - 20". For disjoint groups 10..12 and 20..25 the values cross,
			// and Min/Max reorder them to "12 - 20".
			var max = conflictedGroups.Max(x => x.KrcStartIndexNew);
			var min = conflictedGroups.Min(x => x.KrcEndIndexNew);
			return $"{Math.Min(max, min)} - {Math.Max(max, min)}";
		}

		private static string CalculateConflictAreaWithTargetSignals(
			IList<IEditableIndex> targetSignals)
		{
			// The span runs from the lowest index to the highest index plus offset. For example, 5
			// with offset 2 and 9 with offset 1 give "5 - 10".
			var min = targetSignals.Min(x => x.KrcIndex);
			var max = targetSignals.Max(x => x.KrcIndex + x.CountSignalsOffset());
			return $"{min} - {max}";
		}

		private string GetConflictMessage(ErrorLevel errorLevel,
			int maxCountConnections)
		{
			switch (errorLevel)
			{
				case ErrorLevel.Error:
					// For errors the message shows the valid range starting at 1. With a limit of
					// 64 it shows "1 - 64".
					var krcOut = $"{1} - {maxCountConnections}";
					return string.Format(Resources.OffsetControl_ConflictErrorMessage,
						krcOut);
				case ErrorLevel.SourceWarning:
					return string.Format(Resources
						.OffsetControl_ConflictSourceWarningMessage);
				case ErrorLevel.TargetWarning:
					return string.Format(Resources
						.OffsetControl_ConflictTargetWarningMessage);
				// Any other level produces no message.
				default:
					return null;
			}
		}
	}
}
