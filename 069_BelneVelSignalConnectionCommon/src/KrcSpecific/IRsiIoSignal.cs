/*
 * Extends IIOSignal with a read-only integer index for each signal.
 */
using Syritia.SignalConnection;
namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface IRsiIoSignal : IIOSignal
    {
        int SignalIndex { get; }
    }
}
