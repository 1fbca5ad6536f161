/*
 * Byte codes for DCE/RPC packet types; the named values are not contiguous.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public enum DceRpcPacketType : byte
    {
        Request = 0x00,
        Response = 0x02,
        Fault = 0x03,
        Reject = 0x06
    }
}
