/*
 * An IFdtSignal that references another IFdtSignal, a 64-bit offset and a derivation flag.
 */
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface IUserDefinedFdtSignal : IFdtSignal
    {
        IFdtSignal OriginalSignal { get; }
        long Offset { get; }
        bool WasDerivedSignal { get; }
    }
}
