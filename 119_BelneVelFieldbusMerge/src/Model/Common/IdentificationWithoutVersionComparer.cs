using System.Collections.Generic;
using BelneVel.CoreUtil.Hashing;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.Common
{
    /// <summary>
    /// Compares dtm tree nodes by identification without the version.
    /// </summary>
    internal sealed class IdentificationWithoutVersionComparer : IEqualityComparer<IDtmTreeNodeProxy>
    {
        /// <summary>
        /// Determines whether two dtm tree nodes are equal.
        /// </summary>
        /// <param name="x">The first dtm tree node to compare.</param>
        /// <param name="y">The second dtm tree node to compare.</param>
        /// <returns>true if the specified dtm tree nodes are equal; otherwise, false.</returns>
        public bool Equals(IDtmTreeNodeProxy x, IDtmTreeNodeProxy y)
        {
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

            // Two nodes match when their identifications are equal without the version and their
            // display names are equal under an ordinal comparison.
            return x.Identification.EqualsWithoutVersion(y.Identification) && string.Equals(x.DisplayName, y.DisplayName);
        }

        /// <summary>
        /// Returns a hash code for the given dtm tree node.
        /// </summary>
        /// <param name="treeNode">The dtm tree node from which the hash code will be derived.</param>
        /// <returns>A hash code to use for the specified dtm tree node.</returns>
        public int GetHashCode(IDtmTreeNodeProxy treeNode)
        {
            // The hash combines the identification's OriginalName and the display name, with no
            // version. Nodes that differ only in version therefore get the same hash.
            return (int)HashCodeBuilder.With(HashCodeBuilder.With(HashCode.Init, treeNode.Identification.OriginalName), treeNode.DisplayName);
        }
    }
}
