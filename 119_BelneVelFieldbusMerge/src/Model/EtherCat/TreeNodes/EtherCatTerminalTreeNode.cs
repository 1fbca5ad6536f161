/*
 * Wraps a DTM tree node proxy as an EtherCAT terminal node, rejecting only a null proxy, and shows
 * the display name as text.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Base.Base;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes
{
    internal class EtherCatTerminalTreeNode : EtherCatTreeNodeBase, IEquatable<EtherCatDeviceTreeNode>
    {
        internal EtherCatTerminalTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {
            // No DtmType check is made, so any non-null proxy is accepted; the check runs after
            // the base constructor.
            if (dtmTreeNodeProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmTreeNodeProxy));
            }
        }

        public bool Equals(EtherCatDeviceTreeNode other) => base.Equals(other);

        public override string ToString() => DisplayName;
    }

}
