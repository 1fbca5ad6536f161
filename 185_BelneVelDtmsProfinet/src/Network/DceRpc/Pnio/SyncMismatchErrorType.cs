/*
 * Int codes 0x8000 and 0x8003, numerically the same as TimeMismatchErrorType.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum SyncMismatchErrorType
    {
        NoSyncMessageReceived = 32768,

        JitterOutOfBoundary = 32771
    }
}
