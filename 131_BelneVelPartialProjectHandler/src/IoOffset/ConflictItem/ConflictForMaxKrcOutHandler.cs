/*
 * Finds target signals that collide with the shifted signals of one source group, where an exact
 * match of a target's index range is tolerated until too many entries share that start index. The
 * constructor keeps only the targets whose resource list text matches the group's resource list.
 * DetectConflicts then checks each source signal against that filtered list.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem
{
	public class ConflictForMaxKrcOutHandler
	{
		private readonly int maxKrcOutConnections;
		private readonly IKrcGroup sourceGroup;
		private readonly List<IEditableIndex> targetSignals;

		public ConflictForMaxKrcOutHandler(IKrcGroup sourceGroup, IEnumerable<IEditableIndex> targetSignals,
			int maxKrcOutConnections)
		{
			this.sourceGroup = sourceGroup;
			this.targetSignals = new List<IEditableIndex>();
			var resourceListName = sourceGroup.ResourceListName;
			this.targetSignals.AddRange(targetSignals.Where(x =>
				x.ResourceListName.Equals(resourceListName.ToString())));
			this.maxKrcOutConnections = maxKrcOutConnections;
		}

		public IList<IEditableIndex> DetectConflicts()
		{
			var conflictTargetSignals = new List<IEditableIndex>();
			sourceGroup.Signals.ForEach(source =>
			{
				// The group's start index shift is applied to every signal. For example,
				// KrcStartIndex 10 and KrcStartIndexNew 14 give diff 4, so a signal at 11 with
				// offset 3 becomes 15..18.
				var diff = source.KrcGroup.KrcStartIndexNew -
				           source.KrcGroup.KrcStartIndex;
				var sourceIndex = new KrcIndexLength(source.KrcIndex + diff, source.KrcIndex + diff + source.CountSignalsOffset());
				foreach (var target in targetSignals)
				{
					var targetIndex = new KrcIndexLength(target.KrcIndex, target.KrcIndex + target.CountSignalsOffset());
					if (targetIndex.IsTheSameArea(sourceIndex))
					{
						// Each accepted exact match is added back to the list, so repeated matches
						// count toward the limit. With a limit of 2 and one target at 5, the first
						// matching source adds a second entry; the next one finds 2 >= 2 and is a
						// conflict. With a limit of 0, every exact match is a conflict.
						if (targetSignals.Count(x => x.KrcIndex == target.KrcIndex) >=
						    maxKrcOutConnections)
						{
							conflictTargetSignals.Add(target);
							break;
						}

						// The break right after the Add leaves the loop before the changed list is
						// enumerated again.
						targetSignals.Add(target);
						break;
					}

					if (targetIndex.HasIntersect(sourceIndex))
					{
						conflictTargetSignals.Add(target);
						break;
					}
				}
			});
			return conflictTargetSignals;
		}
	}
}
