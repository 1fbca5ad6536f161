/*
 * Ushort code; InvalidIndex 0xB000 is PnioErrorCode.InvalidIndex 0xB0 shifted left by eight bits.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioExtendedErrorCode : ushort
    {
        None = 0,
        InvalidIndex = 0xB000
    }
}
