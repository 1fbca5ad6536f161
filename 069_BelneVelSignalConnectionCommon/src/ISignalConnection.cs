using System;
using System.Collections.Generic;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes extensions to the SYRITIA SignalConnectionService.
    /// </summary>
    public interface ISignalConnection : ISignalConnectionService
    {
        /// <summary>
        /// Raised when a signal connection has been completed.
        /// </summary>
        event EventHandler<ChangedSignalConnectionEventArgs> SignalConnect;

        /// <summary>
        /// Raised when a signal connection has been removed.
        /// </summary>
        event EventHandler<ChangedSignalConnectionEventArgs> SignalDisconnect;

        /// <summary>
        /// Gets the connections for a signal, including all followers of the signal.
        /// </summary>
        /// <param name="signal">The "root" signal of the signal tree.</param>
        /// <returns>All signals on the connection.</returns>
        IList<ConnectableSignal> GetConnectedSignals(ConnectableSignal signal);

        /// <summary>
        /// True if the connectable-signal-2 is connected.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>True if connected; false otherwise.</returns>
        bool IsConnected(ConnectableSignal signal);

        /// <summary>
        /// Determines whether endpoint A follows endpoint B.
        /// </summary>
        /// <param name="a">A.</param>
        /// <param name="b">B.</param>
        /// <returns>true if A follows B; otherwise false.</returns>
        bool Follows(IConnectionEndPoint a, IConnectionEndPoint b);

        /// <summary>
        /// Gets the source of a signal.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>the source.</returns>
        ConnectableSignal GetConnectableSignal(ConnectedSignal signal);

        /// <summary>
        /// Gets the connections of a signal.
        /// </summary>
        /// <param name="signal">signal to get the connection for.</param>
        /// <returns>The connections of the signal.</returns>
        IList<Syritia.SignalConnection.IConnection> GetConnections(ConnectableSignal signal);

        /// <summary>
        /// Determines whether the specified signal is a krc variable.
        /// </summary>
        /// <param name="signal">The signal to check.</param>
        /// <returns><c>true</c> if it is a krc variable; otherwise, <c>false</c>.</returns>
	    bool IsKrcVariablesSignal(ConnectedSignal signal);

        /// <summary>
        /// Determines whether the specified signal is a fieldbus signal.
        /// </summary>
        /// <param name="signal">The signal to check.</param>
        /// <returns><c>true</c> if it is from a fieldbus; otherwise, <c>false</c>.</returns>
        bool IsFieldbusSignal(ConnectedSignal signal);

        /// <summary>
        /// Determines whether the specified signal is a fieldbus signal.
        /// </summary>
        /// <param name="signal">The signal to check.</param>
        /// <returns><c>true</c> if it is from a fieldbus; otherwise, <c>false</c>.</returns>
        bool IsFieldbusSignal(ConnectableSignal signal);

	    /// <summary>
	    /// Gets the type of the I system direction.
	    /// </summary>
	    /// <param name="signal">The signal.</param>
	    /// <returns>The direction (if determinable).</returns>
	    IOType GetIoType(ConnectedSignal signal);

        /// <summary>
        /// Determines whether the specified signal is an proconos signal.
        /// </summary>
        /// <param name="signal">The signal to check.</param>
        /// <returns><c>true</c> if it is from a PLC; otherwise, <c>false</c>.</returns>
        bool IsProconosSignal(ConnectedSignal signal);

	    /// <summary>
	    /// Gets the bit with of a signal.
	    /// </summary>
	    /// <param name="signal">The signal.</param>
	    /// <returns>The bit width.</returns>
        int GetBitWidth(ConnectableSignal signal);

	    /// <summary>
	    /// Gets the bit with of a signal.
	    /// </summary>
	    /// <param name="signal">The signal.</param>
	    /// <returns>The bit width.</returns>
        int GetBitWidth(ConnectedSignal signal);

        /// <summary>
        /// Gets the bit with of a signal.
        /// </summary>
        /// <param name="originalSignals">The signal.</param>
        /// <returns>The bit width.</returns>
        int GetBitWidth(IEnumerable<ConnectableSignal> originalSignals);

        /// <summary>
        /// Determines whether the given signals are the same.
        /// </summary>
        /// <param name="signal1">The signal1.</param>
        /// <param name="signal2">The signal2.</param>
        /// <returns>True, if yes; otherwise, false.</returns>
        bool AreSameSignals(ConnectableSignal signal1, ConnectedSignal signal2);

        /// <summary>
        /// Determines whether the given signals are the same.
        /// </summary>
        /// <param name="signal1">The signal1.</param>
        /// <param name="signal2">The signal2.</param>
        /// <returns>True, if yes; otherwise, false.</returns>
        bool AreSameSignals(ConnectedSignal signal1, ConnectableSignal signal2);

        /// <summary>
        /// Get the segment id of a segment-signal, -1 if the connection segment is not forced by any signal
        /// </summary>
        int GetSegmentId(IEnumerable<ConnectableSignal> originalSignals);

        /// <summary>
        /// Gets the IO driver.
        /// </summary>
        /// <returns>The IODriver object.</returns>
        ISignalProvider GetFdtAdapter();

        /// <summary>
        /// Encapsulate ConnectableSignal.GetBusInstanceName().
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>The bus instance name or "".</returns>
        string GetBusInstanceName(ConnectableSignal signal);

        /// <summary>
        /// Encapsulate bus IIOSignal.StartBit
        /// </summary>
        /// <param name="signal">The signal.</param>
        long GetBitOffsetOnBusInstance(ConnectableSignal signal);
    }
}
