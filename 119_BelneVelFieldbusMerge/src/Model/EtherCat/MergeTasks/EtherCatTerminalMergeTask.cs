/*
 * Defers the merge of one EtherCAT terminal node. ExecuteMerge returns a delegate that, when run,
 * dispatches on MergeAction: Replace goes to the injected merge service, Add and Delete use the
 * inherited steps, None is ignored, and anything else throws.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks
{
    internal class EtherCatTerminalMergeTask : DtmMergeActionTask
    {
        private readonly IMergeService mergeService;

        internal EtherCatTerminalMergeTask(IFieldBusSignalMerger signalMerger, IMergeService fdtMergeService,
            MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(signalMerger, mergeAction, target, source)
        {
            mergeService = fdtMergeService;
        }

        public override Action ExecuteMerge()
        {
            return () =>
            {
                // The delegate reads MergeAction, Source and Target only when it is invoked.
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
                case MergeAction.Add:
                    AddExecute();
                    break;
                case MergeAction.Delete:
                    DeleteExecute();
                    break;
                case MergeAction.None:
                    break;
                default:
                    // Throws ArgumentOutOfRangeException carrying the offending value for any
                    // action not handled above.
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
    }
}
