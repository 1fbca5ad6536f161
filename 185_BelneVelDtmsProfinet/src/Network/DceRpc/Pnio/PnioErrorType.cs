/*
 * Byte error type: zero is None, and 0xDE is IoReadResponse.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioErrorType : byte
    {
        None = 0,
        IoReadResponse = 0xDE
    }
}
