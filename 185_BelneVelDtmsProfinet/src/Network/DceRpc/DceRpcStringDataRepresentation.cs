/*
 * Byte code for character encoding; ASCII, zero, is the only named value.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public enum DceRpcStringDataRepresentation : byte
    {
        ASCII = 0x00
    }

}
