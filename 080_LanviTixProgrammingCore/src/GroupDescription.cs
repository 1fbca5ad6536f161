using System;
using System.Diagnostics;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Identity is the group identifier alone; the merge order is carried but ignored by equality
    /// and hashing.
    /// </summary>
    [DebuggerDisplay("GroupIdentifier: {GroupIdentifier}, MergeOder: {MergeOrder}")]
    public class GroupDescription : IEquatable<GroupDescription>
    {
        public GroupDescription(string groupId, int mergeOrder)
        {
            GroupIdentifier = groupId ?? throw new ArgumentNullException(nameof(groupId));
            MergeOrder = mergeOrder;
        }

        /// <summary>
        /// Without an explicit order the group sorts last, since int.MaxValue is the largest order.
        /// </summary>
        public GroupDescription(string groupId)
            : this(groupId, int.MaxValue) { }

        /// <summary>
        ///     Determines whether the specified <see cref="GroupDescription" /> is equal to the current
        ///     <see cref="GroupDescription" />.
        /// </summary>
        /// <param name="other">The groupDescription to compare with the current</param>
        /// <remarks>
        ///     Instances are considered equal if their GroupIdentifiers are equal.
        /// </remarks>
        public bool Equals(GroupDescription other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Ordinal, case-sensitive comparison; two descriptions with the same id but different
            // merge orders are equal.
            return string.Equals(GroupIdentifier, other.GroupIdentifier);
        }

        public string GroupIdentifier { get; }

        public int MergeOrder { get; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Exact type match is required, so a subclass instance never equals a base instance.
            if (obj.GetType() != GetType())
                return false;

            return Equals((GroupDescription) obj);
        }

        public override int GetHashCode()
        {
            // Only the constructor sets the identifier and it rejects null, so this branch is
            // defensive.
            if (GroupIdentifier == null)
                return 0;

            return GroupIdentifier.GetHashCode();
        }
    }
}
