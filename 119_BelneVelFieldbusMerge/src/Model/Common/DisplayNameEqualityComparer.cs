using System.Collections.Generic;
using BelneVel.CoreUtil.Hashing;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.Common
{
    /// <summary>
    /// Compares dtm tree nodes by display name.
    /// </summary>
    internal sealed class DisplayNameEqualityComparer : IEqualityComparer<IDtmTreeNodeProxy>
    {
        /// <summary>
        /// Determines whether two dtm tree nodes are equal.
        /// </summary>
        /// <param name="x">The first dtm tree node to compare.</param>
        /// <param name="y">The second dtm tree node to compare.</param>
        /// <returns>true if the specified dtm tree nodes are equal; otherwise, false.</returns>
        public bool Equals(IDtmTreeNodeProxy x, IDtmTreeNodeProxy y)
        {
            // Two nulls count as equal here, while exactly one null counts as unequal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null)
            {
                return false;
            }

            if (y == null)
            {
                return false;
            }

            // The comparison is ordinal and case-sensitive, so "Gateway" and "gateway" differ.
            return string.Equals(x.DisplayName, y.DisplayName);
        }

        /// <summary>
        /// Returns a hash code for the given dtm tree node.
        /// </summary>
        /// <param name="treeNode">The dtm tree node from which the hash code will be derived.</param>
        /// <returns>A hash code to use for the specified dtm tree node.</returns>
        public int GetHashCode(IDtmTreeNodeProxy treeNode)
        {
            // The hash comes from the display name only, which matches Equals. treeNode must not
            // be null.
            return (int)HashCodeBuilder.With(HashCode.Init, treeNode.DisplayName);
        }
    }
}
