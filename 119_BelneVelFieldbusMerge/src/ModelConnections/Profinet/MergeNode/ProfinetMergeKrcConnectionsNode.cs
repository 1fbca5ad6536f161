/*
 * Merge node that compares the connections of a target and a source DTM, chooses a merge action
 * and produces the task that carries it out. The constructor builds the connections merge service
 * from the parent, this node and the SignalResourcesMerger of the base class. HasConnections asks
 * that service, and GetMergeActionTask passes it to the task together with the chosen action.
 */
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeService;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Profinet.MergeNode
{
    internal class ProfinetMergeKrcConnectionsNode<T> : BaseFieldbusMergeServicedConnectionsNode<T>
        where T : ISignal
    {
        internal ProfinetMergeKrcConnectionsNode(IFieldbusMergeConnectionsNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
            : base(parent, targetDtm, sourceDtm)
        {
            this.mergeService = new FieldBusMergeConnectionsService<T>(parent.EGetPartner, this, this.SignalResourcesMerger);
        }

        public override bool HasConnections => this.mergeService.HasAnyInformation(this.Source, this.Target);

        public override Icon Icon => Resources.LANDALIA;

        public override string Name => Resources.MergeNodeProfinetKRCDevice;

        /// <summary>
        /// Order matters: with no configuration difference nothing happens, and an empty source is
        /// checked before an empty target, so both empty gives IgnoreConnection. A Source or Target
        /// that is not a connection proxy skips its check and falls through to the base decision.
        /// </summary>
        public override MergeAction GetMergeAction()
        {
            var sourceConnections = this.Source as IDtmTreeNodeConnectionProxy<T>;
            if (!this.AreConfigurationsDifferent)
            {
                return MergeAction.None;
            }

            if (sourceConnections != null && !sourceConnections.Connections.Any())
            {
                return MergeAction.IgnoreConnection;
            }

            var targetConnections = this.Target as IDtmTreeNodeConnectionProxy<T>;
            if (targetConnections != null && !targetConnections.Connections.Any())
            {
                return MergeAction.CopyConnection;
            }

            return base.GetMergeAction();
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            // Yields at most one task, and none when the action is None.
            var mergeAction = this.GetMergeAction();
            if (mergeAction != MergeAction.None)
            {
                yield return new FieldBusMergeConnectionsTask(this.SignalMerger, mergeAction, this.Target, this.Source, this.mergeService);
            }
        }
    }
}
