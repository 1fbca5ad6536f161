/*
 * Unsigned 32-bit DCE/RPC status codes; zero is NoError.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    public enum DceRpcErrorCode : uint
    {
        NoError = 0U,
        OutOfMemory = 469762075U
    }
}
