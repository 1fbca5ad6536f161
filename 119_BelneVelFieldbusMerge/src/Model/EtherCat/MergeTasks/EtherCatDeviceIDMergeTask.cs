/*
 * Defers the EtherCAT device ID merge step. ExecuteMerge returns a delegate that, when run, hands
 * source and target to the injected merge service for Replace, does nothing for None, and throws
 * for any other action.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks
{
    public class EtherCatDeviceIDMergeTask : DtmMergeActionTask
    {
        private readonly IMergeService mergeService;

        internal EtherCatDeviceIDMergeTask(IFieldBusSignalMerger signalMerger, IMergeService fdtMergeService, MergeAction mergeAction,
            IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(signalMerger, mergeAction, target, source)
        {
            mergeService = fdtMergeService;
        }

        public override Action ExecuteMerge()
        {
            // The delegate reads MergeAction, Source and Target when it is invoked, not when
            // ExecuteMerge is called.
            return () =>
            {
                TransportInformation(MergeAction, Source, Target);
            };
        }

        private void TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            switch (action)
            {
                case MergeAction.Replace:
                    mergeService.TransportInformation(action, source, target);
                    break;
                case MergeAction.None:
                    break;
                default:
                    // Add and Delete land here too, so this task cannot add or remove a device.
                    throw new NotSupportedException(nameof(action));
            }
        }
    }
}
