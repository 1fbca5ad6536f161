/*
 * Event data describing how a rollout's target collection changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public class RolloutTargetsChangedEventArgs : EventArgs
    {
        public RolloutTargetsChangedEventArgs(CollectionChangeAction action, IEnumerable<IRolloutTarget> addedTargets,
            IEnumerable<IRolloutTarget> removedTargets)
        {
            Action = action;
            // Null sequences become empty lists and other sequences are copied with ToList.
            // Handlers therefore always get non-null lists that later changes to the source
            // sequences do not affect.
            AddedTargets = addedTargets?.ToList() ?? new List<IRolloutTarget>();
            RemovedTargets = removedTargets?.ToList() ?? new List<IRolloutTarget>();
        }

        public CollectionChangeAction Action { get; }

        public IReadOnlyList<IRolloutTarget> AddedTargets { get; }

        public IReadOnlyList<IRolloutTarget> RemovedTargets { get; }
    }
}
