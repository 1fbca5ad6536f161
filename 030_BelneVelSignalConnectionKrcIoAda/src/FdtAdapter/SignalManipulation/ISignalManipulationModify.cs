/*
 * Changes an FDT signal's name and IEC type and reports the outcome as a bool.
 */
using BelneVel.SignalConnection.Common.KrcSpecific;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
    public interface ISignalManipulationModify
    {
        bool ModifySignal(IFdtSignal originalSignal, string name, IecType iecType);
    }
}
