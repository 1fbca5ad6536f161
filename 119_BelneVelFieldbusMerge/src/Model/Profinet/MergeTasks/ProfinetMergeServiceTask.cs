/*
 * Wraps an IMergeService as a merge task, so the service's TransportInformation runs when the task
 * executes.
 */
using System;

using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeTasks
{
    public class ProfinetMergeServiceTask : DtmMergeActionTask
    {
        /// <summary>
        /// Does the actual transfer; the task itself only supplies the action and the two nodes.
        /// </summary>
        private readonly IMergeService mergeService;


        /// <inheritdoc />
        public ProfinetMergeServiceTask(
            IFieldBusSignalMerger signalMerger,
            MergeAction mergeAction,
            IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source,
            IMergeService mergeService) 
        : base(signalMerger, mergeAction, target, source)
        {
            this.mergeService = mergeService;
        }

        /// <inheritdoc />
        public override bool CanExecuteMerge()
        {
            return true;
        }

        /// <inheritdoc />
        public override Action ExecuteMerge()
        {
            // Arguments are passed in the service's order, source before target, and MergeAction
            // is read when the delegate runs. Any result of TransportInformation is discarded by
            // the Action.
            return () =>
                this.mergeService.TransportInformation(MergeAction, Source, Target);
        }
    }
}
