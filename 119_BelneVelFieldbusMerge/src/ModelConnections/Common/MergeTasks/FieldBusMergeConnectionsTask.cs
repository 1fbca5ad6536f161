/*
 * Merge task for the connections of a field bus device: it carries the chosen merge action, source
 * and target, and leaves the actual transfer to the injected merge service.
 */
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;
using System;

namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeTasks
{
    /// <summary>
    /// This task handels the merge signals between field busses (deivces)
    /// </summary>
    public class FieldBusMergeConnectionsTask : DtmMergeActionTask
    {
        private readonly IMergeService mergeService;
        
        public FieldBusMergeConnectionsTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source, IMergeService mergeService)
            : base(signalMerger, mergeAction, target, source)
        {
            this.mergeService = mergeService;
        }

        public override Action ExecuteMerge()
        {
            // Nothing is transferred here; the returned delegate calls the service only when it is
            // invoked, and reads MergeAction, Source and Target at that moment.
            return () => mergeService.TransportInformation(MergeAction, Source, Target);
        }
    }
}
