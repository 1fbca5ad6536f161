/*
 * Unsigned 32-bit extended channel error codes; every named value is above 65535, so the enum
 * needs a uint base.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum ExtChannelErrorType : uint
    {
        TimeNoSyncMessageReceived = 2148106240,

        TimeJitterOutOfBoundary = 2148106243,

        MrdpDuplicationVoidForFrame0700 = 2148239104,

        SystemRedundancyEvent = 2148302848
    }
}
