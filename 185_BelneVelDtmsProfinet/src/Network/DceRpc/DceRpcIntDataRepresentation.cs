/*
 * Byte code for integer byte order: one is little-endian, zero big-endian.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public enum DceRpcIntDataRepresentation : byte
    {
        LittleEndian = 1,
        BigEndian = 0
    }

}
