/*
 * Answers questions about a signal's connections and kind for the KRC I/O adapter, using the
 * injected signal connection service and the helper that resolves the original signals. Every
 * query reads live from the service on each call, with nothing cached, so results follow the
 * current connection state. Provider checks compare SignalProviderSystemName exactly with fixed
 * adapter names. The analog and digital checks test which interfaces the signals behind a
 * connectable signal implement.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using Syritia.SignalConnection;
    using JetBrains.Annotations;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ConnectionLogic : IConnectionLogic
    {
        /// <summary>
        /// A null service is rejected up front, so every later query can use SignalConnection
        /// without further null checks.
        /// </summary>
        public ConnectionLogic([NotNull] BelneVel.SignalConnection.Common.ISignalConnection signalConnection)
        {
            if (signalConnection == null)
            {
                throw new ArgumentNullException(nameof(signalConnection));
            }

            SignalConnection = signalConnection;
        }

        public BelneVel.SignalConnection.Common.ISignalConnection SignalConnection { get; private set; }

        /// <summary>
        /// True only when every original signal implements IAnalogKrcSignal. Because All is used,
        /// an empty set of original signals also yields true, so such a signal passes both this
        /// check and IsDigitalSignal.
        /// </summary>
        public bool IsAnalogSignal(ConnectableSignal signal)
        {
            var originalSignals = ConnectionHelper.GetOriginalSignals(signal);

            return originalSignals.All(os => os is IAnalogKrcSignal);
        }

        public bool IsConnected(ConnectableSignal source)
        {
            var connections = SignalConnection.GetConnectedSignals(source);

            // Any non-empty result counts as connected, whatever the direction or provider.
            return connections.Count != 0;
        }

        public IList<ConnectableSignal> GetConnectionsTo(ConnectableSignal source)
        {
            return SignalConnection.GetConnectedSignals(source);
        }

        /// <summary>
        /// With zero or one connection this reports true, so a single link is never treated as a
        /// repeat. Otherwise only the first entry of GetConnections is checked, matching both ends
        /// by system name. Example: connections [A→X, A→Y] with destination Y give false, so
        /// IsMultipleConnection reports true.
        /// </summary>
        private bool IsConnectedFirst(ConnectableSignal source, ConnectableSignal destination)
        {
            var connectedSignals = SignalConnection.GetConnections(source);

            if (connectedSignals.Count <= 1)
            {
                return true;
            }

            var firstConnection = connectedSignals.FirstOrDefault();
            if (firstConnection != null)
            {
                var firstConnectedSignalCurrent = firstConnection.From;
                var firstConnectedSignalDestination = firstConnection.To;

                var isFirstConnectionSource = firstConnectedSignalCurrent.SignalSystemName == source.SystemName;
                var isFirstConnectionDest = firstConnectedSignalDestination.SignalSystemName == destination.SystemName;

                return isFirstConnectionSource && isFirstConnectionDest;
            }
            return false;
        }

        /// <summary>
        /// Returns true if <paramref name="source"/> signal is connectings more than once (not first).
        /// </summary>
        /// <param name="source">Source signal</param>
        /// <param name="destination">Destination signal</param>
        public bool IsMultipleConnection(ConnectableSignal source, ConnectableSignal destination)
        {
            // An unconnected source never counts as a multiple connection, so the first-connection
            // check runs only once at least one connection exists.
            var connected = IsConnected(source);

            if (!connected)
            {
                return false;
            }

            bool isFirstConnection = IsConnectedFirst(source, destination);

            return !isFirstConnection;
        }

        public bool IsConnectedToFdtInput(ConnectableSignal signal)
        {
            var connectedSignals = SignalConnection.GetConnectedSignals(signal);
            foreach (var connectedSignal in connectedSignals)
            {
                // Both conditions must hold, so an output that belongs to the FDT adapter does not
                // count.
                if (connectedSignal.IOType == IOType.Input &&
                    connectedSignal.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsConnectedToKrc(ConnectableSignal signal)
        {
            var connectedSignals = SignalConnection.GetConnectedSignals(signal);

            foreach (var connectedSignal in connectedSignals)
            {
                // Matches on provider name alone, so both inputs and outputs of the KRC I/O
                // adapter qualify.
                if (connectedSignal.SignalProviderSystemName == "KrcIoAdapter")
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsConnectedToOutput(ConnectableSignal signal)
        {
            var connectedSignals = SignalConnection.GetConnectedSignals(signal);

            foreach (var connectedSignal in connectedSignals)
            {
                if (connectedSignal.IOType == IOType.Output)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsDigitalSignal(ConnectableSignal signal)
        {
            var originalSignals = ConnectionHelper.GetOriginalSignals(signal);

            return originalSignals.All(os => os is IDigitalKrcSignal);
        }

        public bool IsBelneVelAdapter(ConnectableSignal signal)
        {
            var systemName = signal.SignalProviderSystemName;
            // Exact, case-sensitive comparison against four provider names; any other name,
            // including null, gives false.
            return systemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter" ||
                systemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter" ||
                systemName == "KrcIoAdapter" ||
                systemName == "KrcVariablesAdapter";
        }

        public bool IsSafeFieldbusOutputSignal(ConnectableSignal signal)
        {
            // Only outputs of the FDT adapter are inspected, and among them a single original
            // signal with IsSafeSignal set is enough to return true.
            if (signal.IOType == IOType.Output &&
                signal.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
            {
                var fdtSignal = ConnectionHelper.GetOriginalSignals(signal);
                // The foreach casts each original signal to IIOSignal, so an element of another
                // type throws InvalidCastException here.
                foreach (Syritia.SignalConnection.IIOSignal ioSignal in fdtSignal)
                {
                    if (ioSignal.IsSafeSignal)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
