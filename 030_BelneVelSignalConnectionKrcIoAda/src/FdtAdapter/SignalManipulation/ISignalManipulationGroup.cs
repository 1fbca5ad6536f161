/*
 * Groups the given FDT signals using a bit length and an IEC type, and reports the outcome as a
 * bool.
 */
using System.Collections.Generic;
using BelneVel.SignalConnection.Common.KrcSpecific;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
    public interface ISignalManipulationGroup
    {
        bool GroupSignals(IEnumerable<IFdtSignal> signalsToGroup, int bitLength, IecType iecType);
    }
}
