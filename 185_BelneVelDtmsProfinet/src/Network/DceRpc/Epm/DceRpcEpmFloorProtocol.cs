/*
 * Byte protocol identifiers for endpoint-mapper floors: UDP, IP, connectionless and UUID.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public enum DceRpcEpmFloorProtocol : byte
    {
        Udp = 0x08,
        Ip = 0x09,
        Connectionless = 0x0A,
        Uuid = 0x0D
    }
}
