using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes;

namespace BelneVel.FieldbusMerge.Model.Profibus.TreeNodes
{
    /// <summary>
    /// Gateway node on the EtherCAT side. Equality and identity come entirely from
    /// EtherCatTreeNodeBase.
    /// </summary>
    internal class EtherCatProfibusGatewayTreeNode : EtherCatTreeNodeBase, IEquatable<EtherCatProfibusGatewayTreeNode>
    {
        #region

        internal EtherCatProfibusGatewayTreeNode(IDtmTreeNodeProxy dtmTreeNodeProxy)
            : base(dtmTreeNodeProxy)
        {
        }

        #endregion

        #region IEquatable

        public bool Equals(EtherCatProfibusGatewayTreeNode other)
        {
            return base.Equals(other);
        }

        #endregion IEquatable

        ///<summary>
        ///Returns a string that represents the current object.
        ///</summary>
        ///<returns>
        ///A string that represents the current object.
        ///</returns>
        public override string ToString()
        {
            // Shows the node's display name, for example in tree or list views.
            return DisplayName;
        }
    }
}
