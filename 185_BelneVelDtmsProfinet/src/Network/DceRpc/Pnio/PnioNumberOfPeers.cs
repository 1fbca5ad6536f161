/*
 * Byte peer count; only OneNeighbor, value 1, is named.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum PnioNumberOfPeers : byte
    {
        OneNeighbor = 0x01
    }
}
