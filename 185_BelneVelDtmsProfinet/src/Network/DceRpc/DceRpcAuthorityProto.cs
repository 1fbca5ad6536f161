/*
 * Byte-sized code with one named member, None, equal to zero.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public enum DceRpcAuthorityProto : byte
    {
        None = 0
    }

}
