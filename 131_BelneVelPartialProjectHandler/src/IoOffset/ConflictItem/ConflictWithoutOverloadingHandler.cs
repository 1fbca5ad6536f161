/*
 * Reports every target signal on the same resource list whose inclusive range intersects a shifted
 * source signal, with no allowance for sharing. The shift is the group's new start minus its old
 * start. There is no break, so a target that meets several source signals is added once for each
 * of them.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem
{
	public class ConflictWithoutOverloadingHandler
	{
		private readonly IKrcGroup sourceGroup;
		private readonly IList<IEditableIndex> targetSignals;

		public ConflictWithoutOverloadingHandler(
			IKrcGroup sourceGroup, IList<IEditableIndex> targetSignals)
		{
			this.sourceGroup = sourceGroup;
			this.targetSignals = targetSignals;
		}

		internal IList<IEditableIndex> DetectConflicts()
		{
			var conflictTargetSignals = new List<IEditableIndex>();
			var resourceListName = sourceGroup.ResourceListName;
			var diff = sourceGroup.KrcStartIndexNew -
			           sourceGroup.KrcStartIndex;
			foreach (var source in sourceGroup.Signals)
			{
				var sourceIndex = new KrcIndexLength(source.KrcIndex + diff, source.KrcIndex + diff + source.CountSignalsOffset());
				foreach (var target in targetSignals.Where(x =>
					x.ResourceListName.Equals(resourceListName.ToString())))
				{
					var targetIndex = new KrcIndexLength(target.KrcIndex, target.KrcIndex + target.CountSignalsOffset());
					if (targetIndex.HasIntersect(sourceIndex))
					{
						conflictTargetSignals.Add(target);
					}
				}
			}

			return conflictTargetSignals;
		}
	}
}
