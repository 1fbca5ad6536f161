/*
 * Byte error decode: zero is None, and 0x80 is ReadWrite.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioErrorDecode : byte
    {
        None = 0,
        ReadWrite = 0x80
    }
}
