using System.Collections.Generic;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    /// <summary>
    /// Contract for querying how database signals are connected, used when checking signal
    /// connections between the fieldbus side and the KRC controller. It only reports connection
    /// state and signal kind; none of its members change connections. IsMultipleConnection answers
    /// whether the source is already connected to that destination, so a caller can detect a 1:n
    /// connection before adding another one. IsDigitalSignal is defined by the signal's boolean
    /// datatype. IsConnectedToFdtInput and IsConnectedToOutput look at the FDT side of a
    /// connection, while IsConnectedToKrc looks at the controller side, so a signal can satisfy
    /// more than one of them. IsBelneVelAdapter applies only to adapters inside Io.Inbox and
    /// Io.Outbox. GetConnectionsTo returns a list, so a caller can check whether it is empty before
    /// relying on a connection.
    /// </summary>
    public interface IConnectionLogic
    {
        /// <summary>
        /// Determines whether the given source is analog.
        /// </summary>
        /// <param name="source">The database signal.</param>
        bool IsAnalogSignal(ConnectableSignal source);

        /// <summary>
        /// Determines whether the given source signal is connected.
        /// </summary>
        /// <param name="source">The database signal.</param>
        bool IsConnected(ConnectableSignal source);

        /// <summary>
        /// Gets all connections to the given source signal.
        /// </summary>
        /// <param name="source">The source to get the connections for.</param>
        /// <returns>A list of signals that are connected to the source.</returns>
        IList<ConnectableSignal> GetConnectionsTo(ConnectableSignal source);

        /// <summary>
        /// Determines whether the specified signal is connected to an FDT input.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified signal is an input connection for KRC; otherwise, <c>false</c>.
        /// </returns>
        bool IsConnectedToFdtInput(ConnectableSignal signal);

        /// <summary>
        /// Determines whether the given signal is connected to a KRC controller.
        /// </summary>
        /// <param name="signal">The database signal.</param>
        /// <returns>True if the signal has a connection to KRC.</returns>
        bool IsConnectedToKrc(ConnectableSignal signal);

        /// <summary>
        /// Determines whether the specified signal is connected to an FDT output.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified signal is an output connection for KRC; otherwise, <c>false</c>.
        /// </returns>
        bool IsConnectedToOutput(ConnectableSignal signal);

        /// <summary>
        /// Determines whether the given signal is a digital signal.
        /// </summary>
        /// <param name="signal">The database signal.</param>
        /// <returns>True if the datatype of the signal is boolean.</returns>
        bool IsDigitalSignal(ConnectableSignal signal);

        /// <summary>
        /// Determines whether the specified signal is an adapter within Io.Inbox/Io.Outbox.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified signal is KR C4 adapter; otherwise, <c>false</c>.
        /// </returns>
        bool IsBelneVelAdapter(ConnectableSignal signal);

        /// <summary>
        /// Determines whether the connection of the given signal is a 1:n connection, so if the
        /// source is already connected to the given destination.
        /// </summary>
        /// <param name="source">The source signal.</param>
        /// <param name="destination">The destination signal.</param>
        /// <returns>True if the given signals are already connected in that order.</returns>
        bool IsMultipleConnection(ConnectableSignal source, ConnectableSignal destination);

        /// <summary>
        /// Determines whether [is safe field bus output signal] [the specified signal].
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>
        /// <c>true</c> if [is safe field bus output signal] [the specified signal]; otherwise, <c>false</c>.
        /// </returns>
        bool IsSafeFieldbusOutputSignal(ConnectableSignal signal);
    }
}
