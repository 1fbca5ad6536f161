/*
 * Compares DTM tree node proxies by catalog identification and display name together, so two
 * distinct proxies with equal identification and equal name count as equal; the hash combines the
 * same two values, so equal nodes hash alike.
 */
using System.Collections.Generic;

using BelneVel.CoreUtil.Hashing;
using BelneVel.FieldbusMerge.Interfaces;


namespace BelneVel.FieldbusMerge.Model.Common
{
  internal sealed class IdentificationDisplayNameEqualityComparer: IEqualityComparer<IDtmTreeNodeProxy>
  {
    public bool Equals(IDtmTreeNodeProxy x, IDtmTreeNodeProxy y)
    {
      if (ReferenceEquals(x, y)) return true;
      if (x == null) return false;
      if (y == null) return false;

      return Equals(x.Identification, y.Identification) && string.Equals(x.DisplayName, y.DisplayName);
    }

    public int GetHashCode(IDtmTreeNodeProxy treeNode)
    {
      return HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, treeNode.Identification), treeNode.DisplayName);
    }
  }
}
