namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System.Collections.Generic;
    using Syritia.SignalConnection;
    using Common;
    using IConnection = Syritia.SignalConnection.IConnection;

    /// <summary>
    /// Beinhaltet zwei über eine Connection (siehe <see cref="ISignalConnectionService"/>) verbundene Signale.
    /// </summary>
    public class MpConnectionPair
    {
        /// <summary>
        /// A connection counts as Multiprog when either end comes from the adapter with this system
        /// name.
        /// </summary>
        private const string MpAdapterName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";

        /// <summary>
        /// Initializes a new instance of the <see cref="MpConnectionPair"/> class.
        /// </summary>
        /// <param name="mpSignal">The Multiprog signal.</param>
        /// <param name="otherSignal">The other signal.</param>
        public MpConnectionPair(ConnectableSignal mpSignal, ConnectableSignal otherSignal)
        {
            this.MpSignal = mpSignal;
            this.OtherSignal = otherSignal;
        }

        /// <summary>
        /// Gets the Multiprog signal.
        /// </summary>
        public ConnectableSignal MpSignal { get; private set; }

        /// <summary>
        /// Gets the controller side variable that is connected with the Multiprog signal.
        /// </summary>
        public IMpVariable MpVariable
        { 
            // Resolved on each read from the underlying signal, so it is not cached.
            get { return this.MpSignal.GetOriginalSignal<IMpVariable>(); } 
        }

        /// <summary>
        /// Gets the other signal.
        /// </summary>
        public ConnectableSignal OtherSignal { get; private set; }

        /// <summary>
        /// Gets all Multiprog connections of the specified signal service.
        /// </summary>
        /// <param name="signalService">The signal service to get the Multiprog connections from.</param>
        /// <returns>All Multiprog connections contained in the <paramref name="signalService"/>.</returns>
        public static IList<MpConnectionPair> GetAllMpConnections(ISignalConnection signalService)
        {
            IList<MpConnectionPair> result = new List<MpConnectionPair>();
            foreach (IConnection connection in signalService.Connections.AllConnections)
            {
                // Connections where neither end is a Multiprog signal are skipped.
                if (connection.From.SignalProviderSystemName != MpAdapterName &&
                    connection.To.SignalProviderSystemName != MpAdapterName)
                {
                    continue;
                }

                ConnectableSignal fromSignal = signalService.GetConnectableSignal(connection.From);
                ConnectableSignal toSignal = signalService.GetConnectableSignal(connection.To);

                // Pairs are ordered so MpSignal is the side for which IsProconosSignal holds; if
                // the From side is not, the To side is taken without checking it.
                MpConnectionPair pair = fromSignal.IsProconosSignal() ?
                                        new MpConnectionPair(fromSignal, toSignal) :
                                        new MpConnectionPair(toSignal, fromSignal);

                result.Add(pair);
            }

            return result;
        }
    }
}
