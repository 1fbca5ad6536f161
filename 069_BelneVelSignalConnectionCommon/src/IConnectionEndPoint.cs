using System.Collections.Generic;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Defines a logical end of a connection. Either on application or fieldbus side.
    /// </summary>
    public interface IConnectionEndPoint
    {
        /// <summary>
        /// Gets a value indicating whether the memory bank of the end point is movable.
        /// </summary>
        bool Movable { get; }

        /// <summary>
        /// Gets the memory bank of the signals.
        /// </summary>
        IMemoryBank MemoryBank { get; }

        /// <summary>
        /// Gets or sets the offset of the signal from the start of the memory bank.
        /// </summary>
        int Offset { get; set; }

        /// <summary>
        /// Gets the original connected signals.
        /// </summary>
        IEnumerable<ConnectableSignal> OriginalSignals
        { get; }

        /// <summary>
        /// Gets the direction of the signals
        /// </summary>
        IOType Direction { get; }
    }
}
