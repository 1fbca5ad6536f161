/*
 * Creates merge-tree nodes for KRC connections: each CreateNode call builds a new
 * FieldBusKrcMergeConnectionsNode<T> from the given parent, target, source and filter provider, so
 * the KRC node's merge rules apply to what it returns.
 */
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.KRC.MergeNode;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.KRC
{
    internal class MergeKrcNodeFactory<T> : IMergeNodeFactory<T> where T : ISignal
    {
        public Model.Common.IFieldbusMergeConnectionsNode CreateNode( Model.Common.IFieldbusMergeConnectionsNode parent, Interfaces.IDtmTreeNodeProxy targetDtm, Interfaces.IDtmTreeNodeProxy sourceDtm, IFieldBusConnectionFilterProvider<T> connectionFilterProvider )
        {
            return new FieldBusKrcMergeConnectionsNode<T>( parent, targetDtm, sourceDtm, connectionFilterProvider );
        }
    }
}
