/*
 * Creates merge-tree nodes for application connections: each CreateNode call passes its parent,
 * target, source and filter provider unchanged to a new
 * FieldBusApplicationMergeConnectionsNode<T>, so every node this factory returns is of that type.
 */
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.ModelConnections.Application.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Application
{
    internal class MergeApplicationNodeFactory<T> : IMergeNodeFactory<T> where T : ISignal
    {
        public Model.Common.IFieldbusMergeConnectionsNode CreateNode( Model.Common.IFieldbusMergeConnectionsNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm, IFieldBusConnectionFilterProvider<T> connectionFilterProvider )
        {
            return new FieldBusApplicationMergeConnectionsNode<T>( parent, targetDtm, sourceDtm, connectionFilterProvider );
        }
    }
}
