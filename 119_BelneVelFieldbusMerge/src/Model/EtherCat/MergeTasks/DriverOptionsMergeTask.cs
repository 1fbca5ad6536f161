/*
 * Defers a driver-options merge step until the caller runs it. ExecuteMerge returns a delegate
 * that passes this task's source and target nodes to the injected merge service, but only for a
 * Replace action. Add, Delete, None and any other value do nothing and raise no error.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks
{
    public class DriverOptionsMergeTask : DtmMergeActionTask
    {
        private readonly IMergeService mergeService;

        internal DriverOptionsMergeTask(IFieldBusSignalMerger signalMerger, IMergeService fdtMergeService, MergeAction mergeAction,
            IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(signalMerger, mergeAction, target, source)
        {
            mergeService = fdtMergeService;
        }

        public override Action ExecuteMerge()
        {
            return () =>
            {
                TransportInformation(MergeAction, Source, Target);
            };
        }

        private void TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            if (action == MergeAction.Replace)
            {
                mergeService.TransportInformation(action, source, target);
            }
        }
    }
}
