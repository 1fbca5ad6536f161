namespace BelneVel.FieldbusMerge.Model.Generic.TreeNodes
{
    using System;
    using Syritia.Fdt.Container;
    using BelneVel.Atoms.Device;
    using BelneVel.FieldbusMerge.Interfaces;
    using BelneVel.FieldbusMerge.Model.Common;
    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    /// Represente the generic communication node.
    /// </summary>
    internal class GenericCommunicationTreeNode : DtmTreeNodeProxy, IEquatable<GenericCommunicationTreeNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommunicationTreeNode"/> class.
        /// </summary>
        /// <param name="getSignal">The get signal.</param>
        /// <param name="dtmTreeNode">The DTM tree node.</param>
        /// <param name="dtmTreeNodeProxy">Optional Tree node Contain additional information like Tree node renaming.</param>
        public GenericCommunicationTreeNode(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode, IDtmTreeNodeProxy dtmTreeNodeProxy = null) : base(getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommunicationTreeNode"/> class.
        /// </summary>
        /// <param name="dtmTreeNodeProxy">Tree node Contain additional information like Tree node renaming.</param>
        public GenericCommunicationTreeNode(DtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {
        }

        /// <inheritdoc />
        public bool Equals(GenericCommunicationTreeNode other)
        {
            // Equality is left entirely to the base proxy, so this type adds nothing of its own to
            // comparison.
            return base.Equals(other);
        }
    }
}
