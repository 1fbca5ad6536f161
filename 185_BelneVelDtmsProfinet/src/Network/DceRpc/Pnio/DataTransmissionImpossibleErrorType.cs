/*
 * Ushort sub-codes 32768 to 32770, which is 0x8000 to 0x8002.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum DataTransmissionImpossibleErrorType : ushort
    {
        LinkDown = 32768,

        MauTypeMismatch = 32769,

        LineDelayMismatch = 32770
    }
}
