using System.Collections.Generic;
using Syritia.SignalConnection;

namespace BelneVel.VisualConfig.Mediator
{
    /// <summary>
    /// Service of the I/O mapping mediator that the connection views ask before they connect signals.
    /// </summary>
    public interface ISignalConnectMediatorService
    {
        /// <summary>
        /// Whether the source signals can be connected with the destination signals (pair by pair).
        /// </summary>
        bool CanCombine(IList<ConnectableSignal> source, IList<ConnectableSignal> destination);
    }
}
