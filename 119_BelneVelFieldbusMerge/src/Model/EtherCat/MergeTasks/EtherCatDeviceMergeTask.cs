/*
 * Defers the merge of one EtherCAT device node. The delegate from ExecuteMerge picks the work by
 * MergeAction: Replace goes to the injected configuration merge service, Add and Delete run the
 * inherited add or delete logic, None is skipped, and any other value throws.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks
{
    internal class EtherCatDeviceMergeTask : DtmMergeActionTask
    {
        private readonly IMergeService mergeService;

        internal EtherCatDeviceMergeTask(IFieldBusSignalMerger signalMerger, IMergeService fdtConfigMergeService, MergeAction mergeAction,
            IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(signalMerger, mergeAction, target, source)
        {
            mergeService = fdtConfigMergeService;
        }

        public override Action ExecuteMerge()
        {
            return () =>
            {
                TransportInformation(MergeAction);
            };
        }

        private void TransportInformation(MergeAction action)
        {
            switch (action)
            {
                case MergeAction.Replace:
                    // Source and Target are read from the base task only when the delegate runs.
                    mergeService.TransportInformation(action, Source, Target);
                    break;
                case MergeAction.Add:
                    AddExecute();
                    break;
                case MergeAction.Delete:
                    DeleteExecute();
                    break;
                case MergeAction.None:
                    break;
                default:
                    // Any MergeAction value not listed above, including one cast from an
                    // out-of-range integer, ends here.
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
    }
}
