namespace BelneVel.FieldbusMerge.ModelConnections
{
    using BelneVel.FieldbusMerge.Interfaces;
    using BelneVel.FieldbusMerge.Model.Common;
    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    ///     Factory for creating <see cref="IFieldbusMergeConnectionsNode" /> merge nodes.
    /// </summary>
    /// <typeparam name="T">The signal type</typeparam>
    internal interface IMergeNodeFactory<T> where T : ISignal
    {
        /// <summary>
        /// Creates the node.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="targetDtm">The target Dtm.</param>
        /// <param name="sourceDtm">The source Dtm.</param>
        /// <param name="connectionFilterProvider">The connection filter provider.</param>
        IFieldbusMergeConnectionsNode CreateNode(
                IFieldbusMergeConnectionsNode parent,IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm,IFieldBusConnectionFilterProvider<T> connectionFilterProvider);
    }
}
