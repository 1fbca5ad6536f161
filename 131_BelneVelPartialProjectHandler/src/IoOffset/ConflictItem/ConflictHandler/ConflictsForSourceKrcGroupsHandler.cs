/*
 * Finds overlaps among source KRC groups that share a resource list and turns them into
 * SourceWarning conflict items. For each group that overlaps at least one other group, the set of
 * overlapping groups is collected, and this set includes the group itself. Digital output groups
 * are only flagged when more of them overlap than maxKrcOutConnections allows, provided that limit
 * is above 1. All other groups are flagged once per overlapping set. maxCountConnections must hold
 * an entry for every resource list that gets flagged.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem.ConflictHandler
{
	public class ConflictsForSourceKrcGroupsHandler : IConflictHandler
	{
		private readonly IList<IKrcGroup> groups;
		private readonly Dictionary<PredefinedResourceList, int> maxCountConnections;
		private readonly int maxKrcOutConnections;

		public ConflictsForSourceKrcGroupsHandler(IList<IKrcGroup> groups,
			Dictionary<PredefinedResourceList, int> maxCountConnections, int maxKrcOutConnections)
		{
			this.groups = groups;
			this.maxCountConnections = maxCountConnections;
			this.maxKrcOutConnections = maxKrcOutConnections;
		}

		public IList<IConflictItem> DetectConflictItems()
		{
			var result = new List<IConflictItem>();
			foreach (var krcGroup in groups)
			{
				// Comparing against the other groups first skips a group whose only match is
				// itself.
				if (!groups.Where(x => x.Id != krcGroup.Id)
					.Any(x => VerifyPredicate(x, krcGroup))) continue;
				var conflictGroups = groups.Where(x => VerifyPredicate(x, krcGroup))
					.ToList();
				// Only the digital output groups in the set are counted toward the sharing limit.
				var countConflictedGroups = conflictGroups.Count(x =>
							x.ResourceListName == PredefinedResourceList.DigitalOutputs);
				if (maxKrcOutConnections > 1 &&
				    krcGroup.ResourceListName ==
				    PredefinedResourceList.DigitalOutputs)
				{
					CheckForDigitalOutputsIn86(countConflictedGroups, conflictGroups,
						result, krcGroup);
				}
				else
				{
					CheckAndAddConflictItemForNotKrcOutGroup(conflictGroups, result, krcGroup);
				}
			}

			return result;
		}

		/// <summary>
		/// Two groups overlap when they share a resource list and either group's new start or end
		/// lies inside the other's inclusive new range. Checking both directions catches full
		/// containment. For example, 10..20 against 15..30 is true because 15 lies within 10..20.
		/// </summary>
		internal static bool VerifyPredicate(IKrcGroup sourceGroup,
			IKrcGroup targetGroup)
		{
			if (sourceGroup?.ResourceListName == null ||
				targetGroup?.ResourceListName == null) return false;
			if (!sourceGroup.ResourceListName.Equals(targetGroup.ResourceListName))
				return false;
			if (IsIndexInGroup(targetGroup, sourceGroup.KrcStartIndexNew) ||
				IsIndexInGroup(targetGroup, sourceGroup.KrcEndIndexNew) ||
				IsIndexInGroup(sourceGroup, targetGroup.KrcStartIndexNew) ||
				IsIndexInGroup(sourceGroup, targetGroup.KrcEndIndexNew)) return true;
			return false;
		}

		/// <summary>
		/// Returns true when an existing item begins with the same group as this set. Every member
		/// of an overlapping set builds the set in the order of groups, so for groups A and B the
		/// set is A, B for both, and only the first pass adds an item.
		/// </summary>
		private static bool CheckAll(IEnumerable<IConflictItem> conflictItems,
			IEnumerable<IKrcGroup> conflictGroups)
		{
			var ret = false;
			conflictItems.ForEach(x =>
			{
				if (x.ConflictedGroups.First().Equals(conflictGroups.First()))
					ret = true;
			});
			return ret;
		}

		private static bool IsIndexInGroup(IKrcGroup group, int startIndex)
		{
			return group.KrcStartIndexNew <= startIndex &&
			       startIndex <= group.KrcEndIndexNew;
		}

		/// <summary>
		/// Marks every group in the set as SourceWarning but records only the first group in the
		/// item.
		/// </summary>
		private void AddConflictItemForMaxKrcOutConnections(
			IList<IKrcGroup> conflictGroups, IList<IConflictItem> conflictItems,
			IKrcGroup krcGroup)
		{
			conflictGroups.ForEach(x => x.ErrorLevel = Enums.ErrorLevel.SourceWarning);
			conflictItems.Add(new ConflictItemVm(new List<IKrcGroup>{conflictGroups.FirstOrDefault()},
				maxCountConnections[krcGroup.ResourceListName]));
		}

		private void CheckAndAddConflictItemForNotKrcOutGroup(
			IList<IKrcGroup> conflictGroups, IList<IConflictItem> conflictItems,
			IKrcGroup krcGroup)
		{
			if (!CheckAll(conflictItems, conflictGroups))
			{
				conflictGroups.ForEach(x => x.ErrorLevel = Enums.ErrorLevel.SourceWarning);
				conflictItems.Add(
					new ConflictItemVm(conflictGroups,
						maxCountConnections[krcGroup.ResourceListName]));
			}
		}

		/// <summary>
		/// Adds an item only when the count exceeds the limit. For example, three overlapping
		/// digital output groups with a limit of 2 give 3 &gt; 2, so an item is added.
		/// </summary>
		private void CheckForDigitalOutputsIn86(int countConflictedGroups,
			List<IKrcGroup> conflictGroups, List<IConflictItem> conflictItems,
			IKrcGroup krcGroup)
		{
			if (countConflictedGroups > maxKrcOutConnections)
				AddConflictItemForMaxKrcOutConnections(conflictGroups, conflictItems,
					krcGroup);
		}
	}
}
