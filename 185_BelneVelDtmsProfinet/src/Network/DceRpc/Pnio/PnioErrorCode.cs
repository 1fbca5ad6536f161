/*
 * Byte error code: zero is None, and 0xB0 is InvalidIndex.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioErrorCode : byte
    {
        None = 0,
        InvalidIndex = 0xB0
    }
}
