using System.Collections.Generic;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeTasks;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Application.MergeNode
{
    /// <summary>
    /// Connection node of one application signal provider (a tab or device of the application):
    /// it compares and transfers the connections whose signals belong to that provider, through the
    /// common connections merge service.
    /// </summary>
    internal class FieldBusApplicationMergeConnectionsNode<T> : BaseFieldbusMergeServicedConnectionsNode<T> where T : ISignal
    {
        private readonly IFieldBusConnectionFilterProvider<T> connectionFilterProvider;

        internal FieldBusApplicationMergeConnectionsNode(IFieldbusMergeConnectionsNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm, IFieldBusConnectionFilterProvider<T> connectionFilterProvider)
            : base(parent, targetDtm, sourceDtm)
        {
            this.connectionFilterProvider = connectionFilterProvider;
        }

        public override System.Drawing.Icon Icon
        {
            get { return this.connectionFilterProvider.Icon; }
        }

        public override string Name
        {
            get { return this.connectionFilterProvider.Name; }
        }

        /// <summary>
        /// Only the signals of this provider count: the source side's base signals for source
        /// connections, the target side's for target connections.
        /// </summary>
        public override bool FilterConnectionSignal(T signal, bool sourceConnections)
        {
            return sourceConnections
                ? this.connectionFilterProvider.IsSourceBaseSignal(signal)
                : this.connectionFilterProvider.IsTargetBaseSignal(signal);
        }

        /// <summary>
        /// One task carries the chosen action; nothing is yielded when the connections are equal.
        /// </summary>
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var action = this.GetMergeAction();
            if (action != MergeAction.None)
            {
                yield return new FieldBusMergeConnectionsTask(this.SignalMerger, action, this.Target, this.Source, this.mergeService);
            }
        }

        /// <summary>
        /// Left empty because connection nodes of a provider have no child nodes.
        /// </summary>
        public override void InitializeChildrenList()
        {
        }
    }
}
