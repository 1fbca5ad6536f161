/*
 * Immutable value type describing one IO group: resource, group name, comment, start byte, byte
 * length, segment id and task name, all fixed by the constructor. Equality and hashing cover all
 * seven values. The == and != operators route through them, so two separately built instances with
 * the same values compare equal.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System;
    
    using BelneVel.SignalConnection.Common;

    public class MpIOConfiguration : IMpIOConfiguration, IEquatable<IMpIOConfiguration>
    {
        public MpIOConfiguration(string resourceName, string groupName, string comment, int startByte, int length, int segmentId, string taskName)
        {
            ResourceName = resourceName;
            GroupName = groupName;
            Comment = comment;
            StartByte = startByte;
            Length = length;
            SegmentId = segmentId;
            TaskName = taskName;
        }

        public string ResourceName { get; private set; }
        public string GroupName { get; private set; }
        public string Comment { get; private set; }
        public int StartByte { get; private set; }
        public int Length { get; private set; }
        public int SegmentId { get; private set; }
        public string TaskName { get; private set; }

        public override string ToString()
        {
            // Example: group "G", start byte 4, length 2, segment 1, comment "c", resource "R" and
            // task "T" give "G: 4+2@1 (c)(R)(T)".
            return string.Format("{0}: {1}+{2}@{3} ({4})({5})({6})", GroupName, StartByte, Length, SegmentId, Comment, ResourceName, TaskName);
        }

        #region Equality members
        /// <summary>
        /// Compares against the interface, so any IMpIOConfiguration with the same seven values
        /// counts as equal. Strings compare ordinally and two null strings match.
        /// </summary>
        public bool Equals(IMpIOConfiguration other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return string.Equals(ResourceName, other.ResourceName) && string.Equals(GroupName, other.GroupName) && string.Equals(Comment, other.Comment) && StartByte == other.StartByte && Length == other.Length && SegmentId == other.SegmentId && string.Equals(TaskName, other.TaskName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Objects that do not implement IMpIOConfiguration are never equal.
            return obj is IMpIOConfiguration && Equals((IMpIOConfiguration)obj);
        }

        /// <summary>
        /// Each value is folded in by multiplying the running hash by 397 and XOR-ing the next
        /// hash; null strings add 0. unchecked lets the multiplication wrap on overflow instead of
        /// throwing in a checked build.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (ResourceName != null ? ResourceName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (GroupName != null ? GroupName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Comment != null ? Comment.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ StartByte;
                hashCode = (hashCode * 397) ^ Length;
                hashCode = (hashCode * 397) ^ SegmentId;
                hashCode = (hashCode * 397) ^ (TaskName != null ? TaskName.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Static object.Equals returns true for the same reference or both null and false when
        /// only one is null; otherwise it calls the Equals override above.
        /// </summary>
        public static bool operator ==(MpIOConfiguration left, MpIOConfiguration right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(MpIOConfiguration left, MpIOConfiguration right)
        {
            return !Equals(left, right);
        }
        #endregion
    }


}
