using System;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Model.Generic.TreeNodes
{
    using BelneVel.FieldbusMerge.Model.Common;

    /// <summary>
    /// Represente the generic device.
    /// </summary>
    internal class GenericDeviceTreeNode : DtmTreeNodeProxy, IEquatable<GenericDeviceTreeNode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericDeviceTreeNode"/> class.
        /// </summary>
        /// <param name="getSignal">The get signal.</param>
        /// <param name="dtmTreeNode">The DTM tree node.</param>
        /// <param name="dtmTreeNodeProxy">Optional Tree node Contain additional information like Tree node renaming.</param>
        public GenericDeviceTreeNode(Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode, IDtmTreeNodeProxy dtmTreeNodeProxy = null) : base(getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericDeviceTreeNode"/> class.
        /// </summary>
        /// <param name="dtmTreeNodeProxy">Tree node Contain additional information like Tree node renaming.</param>
        public GenericDeviceTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy) : base( dtmTreeNodeProxy)
        {
        }

        /// <inheritdoc />
        public bool Equals(GenericDeviceTreeNode other)
        {
            // Equality is left entirely to the base proxy, so this type adds nothing of its own to
            // comparison.
            return base.Equals(other);
        }
    }
}
