/*
 * Combines the IMpVariable and IIOSignal contracts and adds two read-only boolean flags.
 */
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface IMPSignal : IMpVariable, IIOSignal
    {
        bool IsSyncroMove { get; }

        bool IsLoadedFromStorage { get; }
    }
}
