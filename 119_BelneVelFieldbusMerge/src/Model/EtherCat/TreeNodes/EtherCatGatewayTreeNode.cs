/*
 * Wraps a DTM tree node proxy as an EtherCAT gateway node, with no checks on the proxy, base-class
 * equality, and the display name as its text.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes
{
    internal class EtherCatGatewayTreeNode : EtherCatTreeNodeBase, IEquatable<EtherCatGatewayTreeNode>
    {
        internal EtherCatGatewayTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {}
        
        public bool Equals(EtherCatGatewayTreeNode other) => base.Equals(other);

        public override string ToString() => DisplayName;
    }
}
