using System;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks
{
    /// <summary>
    /// This class implements a merge service task.
    /// </summary>
    public class EtherNetIpMergeServiceTask : DtmMergeActionTask
    {
        private readonly IMergeService mergeService;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="signalMerger">Signal Merger.</param>
        /// <param name="mergeAction">Merge action.</param>
        /// <param name="target">Target dtm node proxy.</param>
        /// <param name="source">Source dtm node proxy.</param>
        public EtherNetIpMergeServiceTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source, IMergeService mergeService)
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
            // All the work is done by the service that was passed in; this task adds nothing of
            // its own and always reports that it can run.
            return () =>
            {
                mergeService.TransportInformation(MergeAction, Source, Target);
            };

        }
    }
}
