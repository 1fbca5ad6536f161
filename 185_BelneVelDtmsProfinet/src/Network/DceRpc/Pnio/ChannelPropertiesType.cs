/*
 * Byte code for channel data width: code n from 1 to 7 means 2^(n-1) bits, so 5 is Bit16, and 0 is
 * Other.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum ChannelPropertiesType : byte
    {
        Other = 0,
        Bit1 = 1,
        Bit2 = 2,
        Bit4 = 3,
        Bit8 = 4,
        Bit16 = 5,
        Bit32 = 6,
        Bit64 = 7
    }
}
