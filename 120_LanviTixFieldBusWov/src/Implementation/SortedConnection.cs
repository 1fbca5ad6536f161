/*
 * Wraps a connection and returns its two ends as connectable signals, ordered by provider system
 * name descending, so the end whose provider sorts later becomes FirstSignal.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;

namespace LanviTix.FieldBus.Wov.Implementation
{
    internal class SortedConnection
    {
        private readonly IConnection connection;
        private readonly ISignalConnectionService signalConnectionService;

        public SortedConnection(ISignalConnectionService signalConnectionService, IConnection connection)
        {
            this.signalConnectionService = signalConnectionService;
            this.connection = connection;
        }

        public ConnectableSignal FirstSignal => GetConnectableSignal(Signals.First());

        public ConnectableSignal LastSignal => GetConnectableSignal(Signals.Last());

        /// <summary>
        /// Rebuilt on every access; for provider names A and B, B comes first. Equal names keep
        /// From before To because the ordering is stable.
        /// </summary>
        private IEnumerable<ConnectedSignal> Signals => new List<ConnectedSignal> { connection.From, connection.To }.OrderByDescending(x => x.SignalProviderSystemName).ToList();

        private ConnectableSignal GetConnectableSignal(ConnectedSignal signal)           
        {
            return signalConnectionService.GetConnectableSignal(signal.SignalSystemName,
                signal.SignalProviderSystemName);
        }
    }
}
