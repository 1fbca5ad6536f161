/*
 * Performs the Add or Remove of a generic device as a delegate that runs later, handing the work
 * to AddExecute or DeleteExecute of the base task.
 */
using System;

using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Generic.MergeTasks
{

    /// <inheritdoc />
    internal class GenericDeviceMergeTask : DtmMergeActionTask
    {
        /// <inheritdoc />
        public GenericDeviceMergeTask(
            IFieldBusSignalMerger signalMerger, 
            MergeAction mergeAction,
            IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source)
            : base(signalMerger, mergeAction, target, source)
        {
        }

        /// <inheritdoc />
        public override Action ExecuteMerge()
        {
            // The delegate reads MergeAction at run time and passes it to the dispatcher below.
            return () => TransportInformation(this.MergeAction);
        }


        private void TransportInformation(MergeAction action)
        {
            switch (action)
            {
                case MergeAction.Add:
                    AddExecute();
                    break;
                case MergeAction.Remove:
                    DeleteExecute();
                    break;
                default:
                    // Change or any undefined value throws ArgumentOutOfRangeException carrying
                    // the offending action. None is listed after default but still matches and
                    // does nothing.
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
                case MergeAction.None:
                    break;
            }        
        }
    }
}
