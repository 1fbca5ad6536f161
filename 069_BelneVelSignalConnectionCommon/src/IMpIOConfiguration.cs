using System;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes IO configuration of a MultiProg project.
    /// </summary>
    public interface IMpIOConfiguration : IEquatable<IMpIOConfiguration>
    {
        /// <summary>
        /// Gets the start byte.
        /// </summary>
        int StartByte { get; }

        /// <summary>
        /// Gets the length of the configuration.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        string ResourceName { get; }

        /// <summary>
        /// Gets the segment id.
        /// </summary>
        int SegmentId { get; }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        string TaskName { get; }
    }
}
