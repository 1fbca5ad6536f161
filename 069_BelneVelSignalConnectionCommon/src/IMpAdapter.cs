using System.Collections.Generic;

using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Combines the LANDALIA adapter contract with signal provider access for MultiProg signals.
    /// </summary>
    public interface IMpAdapter : ILandaliaAdapter, ISignalProvider
    {
        /// <summary>
        /// Returns false and fills errorMessages when the source cannot connect to the destination;
        /// the list holds the reasons.
        /// </summary>
        bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, out IList<IErrorMessage> errorMessages);
    }
}
