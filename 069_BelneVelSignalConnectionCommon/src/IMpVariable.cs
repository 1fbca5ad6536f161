using System.Collections.Generic;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes a variable of the multiprog structure.
    /// </summary>
    public interface IMpVariable : IIOSignal
    {
        /// <summary>
        /// Gets the parent node.
        /// </summary>
        IMpNode Parent { get; }

        /// <summary>
        /// Gets the variable id.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets a value indicating whether this variable is disabled.
        /// </summary>
        bool Disabled { get; }

        /// <summary>
        /// Gets or sets the address of the variable.
        /// </summary>
        string Address { get; set; }

        /// <summary>
        /// Gets the name of the data type of the variable.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Gets a value indicating whether the variable is an array.
        /// </summary>
        bool IsArray { get; }

        /// <summary>
        /// Gets the type of List elements.
        /// </summary>
        string ArrayElementType { get; }

        /// <summary>
        /// Gets the indices of the array variable. It's empty if the variable is not an array; null if not applicable.
        /// </summary>
        IList<int> ArrayIndices { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the PDD flag is set.
        /// </summary>
        bool PddFlag { get; set; }

        /// <summary>
        /// Gets the proconos name.
        /// </summary>
        string ProConOSName { get; }

        /// <summary>
        /// Gets the segment id. If there is no segment, its 0
        /// </summary>
        int SegmentId { get; }

        /// <summary>
        /// Gets the bit offset. If there is no segment, its 0
        /// </summary>
        int BitOffset { get; }

        /// <summary>
        /// Gets a value indicating whether [is fixed].
        /// </summary>
        bool IsFixed { get; }

        /// <summary>
        /// Sets the IODirection. When setting the IODirection do not fire any events like SignalConnection.ConnectableSignal "ConnectionDirectionChanged".
        /// </summary>
        /// <param name="direction">The new direction.</param>
        /// <param name="raiseChangedEvent">determine whether the true .ConnectedSignal.ConnectionDirectionChanged event should be raised or not.</param>
        void SetIODirection(IOType direction, bool raiseChangedEvent);

        /// <summary>
        /// Gets the segment.
        /// </summary>
        /// <returns>the segment</returns>
        IMpIOConfiguration GetSegment();
    }
}
