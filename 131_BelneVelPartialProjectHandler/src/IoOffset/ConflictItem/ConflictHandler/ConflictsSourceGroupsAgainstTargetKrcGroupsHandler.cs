/*
 * Checks source KRC groups against existing target signals and reports TargetWarning items for any
 * clashes. Digital output groups go through the sharing-limit check in
 * ConflictForMaxKrcOutHandler, and other groups go through plain range intersection in
 * ConflictWithoutOverloadingHandler. When there is more than one digital output group, their
 * signals are also merged into a single group and checked together. The static
 * DetectErrorsForKrcGroups marks groups as Error when they fall outside their I/O area.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset.Enums;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem.ConflictHandler
{
	public class ConflictsSourceGroupsAgainstTargetKrcGroupsHandler :
		IConflictHandler
	{
		private readonly int maxKrcOutConnections;
		private readonly IList<IKrcGroup> sourceGroups;
		private readonly IList<IEditableIndex> targetSignals;
		private readonly Dictionary<PredefinedResourceList, int> maxCountConnections;

		/// <summary>
		/// This constructor leaves maxKrcOutConnections at 0, so a digital output target with an
		/// exact range match always counts as a conflict.
		/// </summary>
		public ConflictsSourceGroupsAgainstTargetKrcGroupsHandler(
			IList<IKrcGroup> sourceGroups,
			IList<IEditableIndex> targetSignals, Dictionary<PredefinedResourceList, int> maxCountConnections)
		{
			this.sourceGroups = sourceGroups;
			this.targetSignals = targetSignals;
			this.maxCountConnections = maxCountConnections;
		}

		public ConflictsSourceGroupsAgainstTargetKrcGroupsHandler(
			IList<IKrcGroup> sourceGroups,
			IList<IEditableIndex> targetSignals, Dictionary<PredefinedResourceList, int> maxCountConnections,
			int maxKrcOutConnections) : this(
			sourceGroups, targetSignals, maxCountConnections)
		{
			this.maxKrcOutConnections = maxKrcOutConnections;
		}

		public IList<IConflictItem> DetectConflictItems()
		{
			var result = new List<IConflictItem>();

			// A null or empty target list yields no items.
			if (targetSignals != null && targetSignals.Any())
			{
				foreach (var group in sourceGroups)
				{
					result.AddRange(DetectConflictForGroup(targetSignals, maxCountConnections, maxKrcOutConnections, group));
				}

				var digitalOutGroups = sourceGroups.Where(x =>
						x.ResourceListName == PredefinedResourceList.DigitalOutputs)
					.ToList();
				if (digitalOutGroups.Count > 1)
				{
					var signals = new List<IEditableIndex>();
					digitalOutGroups.ForEach(x => { signals.AddRange(x.Signals); });

					// The merged group is checked as one unit and may add one more item on top of
					// the items reported per group.
					var krcGroup = new KrcGroupVm(signals,
						PredefinedResourceList.DigitalOutputs, null);
					result.AddRange(DetectConflictForGroup(targetSignals, maxCountConnections, maxKrcOutConnections, krcGroup));
				}
			}

			return result;
		}

		public static IEnumerable<IConflictItem> DetectErrorsForKrcGroups(
			IEnumerable<IKrcGroup> groups, Dictionary<PredefinedResourceList, int> maxCountConnections)
		{
			IList<IConflictItem> errorGroups = new List<IConflictItem>();
			// The groups are copied to an array before iterating. The limit for each resource list
			// is taken from maxCountConnections, and a missing key throws.
			groups.ToArray().ForEach(x =>
			{
				if (!x.IsKrcGroupsInIoArea(maxCountConnections[x.ResourceListName]))
				{
					x.ErrorLevel = ErrorLevel.Error;
					errorGroups.Add(new ConflictItemVm(new List<IKrcGroup>{x},
						maxCountConnections[x.ResourceListName]));
				}
			});
			return errorGroups;
		}

		private static IList<IConflictItem> DetectConflictForGroup(
			IList<IEditableIndex> targetSignals, Dictionary<PredefinedResourceList, int> maxCountConnections, int maxKrcOutConnections, IKrcGroup krcGroup)
		{
			var conflicts = new List<IConflictItem>();
			var conflictTargetSignals = DetectConflictTargetSignals(krcGroup,
				targetSignals, maxKrcOutConnections);
			if (conflictTargetSignals.Any())
			{
				// The error level must be set before the item is built, because ConflictItemVm
				// reads its level, and from it the message, from the group.
				krcGroup.ErrorLevel = ErrorLevel.TargetWarning;
				conflicts.Add(new ConflictItemVm(krcGroup, conflictTargetSignals,
					maxCountConnections[krcGroup.ResourceListName], maxKrcOutConnections));
			}

			return conflicts;
		}

		private static IList<IEditableIndex> DetectConflictTargetSignals(
			IKrcGroup sourceGroup, IList<IEditableIndex> targetSignals, int maxKrcOutConnections)
		{
			var conflictTargetSignals = new List<IEditableIndex>();
			if (!targetSignals.Any()) return conflictTargetSignals;
			if (sourceGroup.ResourceListName == PredefinedResourceList.DigitalOutputs)
			{
				conflictTargetSignals.AddRange(
					new ConflictForMaxKrcOutHandler(sourceGroup, targetSignals, maxKrcOutConnections)
						.DetectConflicts());
			}
			else
			{
				conflictTargetSignals.AddRange(
					new ConflictWithoutOverloadingHandler(sourceGroup, targetSignals)
						.DetectConflicts());
			}

			return conflictTargetSignals;
		}
	}
}
