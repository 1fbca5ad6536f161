/*
 * Adds or removes a Profinet device on a gateway by returning a delegate that calls AddExecute or
 * DeleteExecute of the base task.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeTasks
{

    /// <inheritdoc />
    /// <summary>
    /// Merge a device on Gateway
    /// </summary>
    public class ProfinetDeviceMergeTask : DtmMergeActionTask
    {
        /// <inheritdoc />
        public ProfinetDeviceMergeTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy sourceDtm)
            : base(signalMerger, mergeAction, target, sourceDtm)
        {

        }

        /// <inheritdoc />
        public override bool CanExecuteMerge()
        {
            // Always executable; no precondition on the nodes is checked here.
            return true;
        }

        /// <inheritdoc />
        public override Action ExecuteMerge()
        {
            switch (MergeAction)
            {
                case MergeAction.Add:
                    return () => AddExecute();
                case MergeAction.Remove:
                    return () => DeleteExecute();
            }
            // For None, Change or any other action, no delegate is produced and null is returned.
            return null;
        }
    }
}
