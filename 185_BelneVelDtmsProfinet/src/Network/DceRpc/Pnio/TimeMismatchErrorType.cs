/*
 * Int codes 0x8000 and 0x8003, numerically the same as SyncMismatchErrorType.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum TimeMismatchErrorType
    {
        NoSyncMessageReceived = 32768,

        JitterOutOfBoundary = 32771
    }
}
