/*
 * Unsigned endpoint-mapper inquiry type; rpc_c_ep_all_elts, zero, is the only named value.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public enum DceRpcEpmInquiryType : uint
    {
        rpc_c_ep_all_elts = 0
    }
}
