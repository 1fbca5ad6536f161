/*
 * Wraps a DTM tree node proxy as an EtherCAT communication node and accepts only proxies whose
 * DtmType is Communication. It compares nodes through the base class and uses the display name as
 * its text.
 */
using System;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Base.Base;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes
{
    internal class EtherCatCommunicationTreeNode : EtherCatTreeNodeBase, IEquatable<EtherCatCommunicationTreeNode>
    {

        public EtherCatCommunicationTreeNode(DtmTreeNodeProxy dtmTreeNodeProxy) : base(dtmTreeNodeProxy)
        {
            if (dtmTreeNodeProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmTreeNodeProxy));
            }

            // A proxy of any other DtmType throws ArgumentException here, after the base
            // constructor has already run.
            if (!(dtmTreeNodeProxy.DtmType == DtmType.Communication))
            {
                throw new ArgumentException(nameof(dtmTreeNodeProxy));
            }
        }

        public bool Equals(EtherCatCommunicationTreeNode other)
        {
            return base.Equals(other);
        }

        public override bool Equals(IDtmTreeNodeProxy other)
        {
            // Returns false for null or for a node of another class, so this node never equals one
            // of a different class.
            var node = other as EtherCatCommunicationTreeNode;
            return node != null && Equals(node);
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
