/*
 * Wraps a DTM tree node proxy as an EtherCAT device node and rejects communication proxies. It
 * compares nodes by class first and then through base-class equality.
 */
using System;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Base.Base;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;

namespace BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes
{
    internal class EtherCatDeviceTreeNode : EtherCatTreeNodeBase, IEquatable<EtherCatDeviceTreeNode>
    {

        internal EtherCatDeviceTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {
            if (dtmTreeNodeProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmTreeNodeProxy));
            }

            // This is the inverse of the communication node check: every DtmType except
            // Communication is accepted.
            if (dtmTreeNodeProxy.DtmType == DtmType.Communication)
            {
                throw new ArgumentException(nameof(dtmTreeNodeProxy));
            }
        }

        public bool Equals(EtherCatDeviceTreeNode other)
        {
            return base.Equals(other);
        }

        public override bool Equals(IDtmTreeNodeProxy other)
        {
            // A null argument or a node of another class gives false before base equality is
            // tried.
            var node = other as EtherCatDeviceTreeNode;
            return node != null && Equals(node);
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
