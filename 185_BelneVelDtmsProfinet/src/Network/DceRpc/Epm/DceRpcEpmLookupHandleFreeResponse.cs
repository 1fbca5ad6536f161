/*
 * Wraps the bytes of a handle-free reply and exposes no fields of its own.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmLookupHandleFreeResponse : DceRpcEpmDatagram
    {
         internal DceRpcEpmLookupHandleFreeResponse(byte[] data) : base(data)
        {
        }
    }
}
