/*
 * Wraps a disconnect result code; IsDisconnected is true only for Success.
 */
namespace BelneVel.CoreUtil.Network
{
    public class NetworkDisconnectResult
    {
        public NetworkDisconnectResult(NetworkDisconnectResultCode result)
        {
            this.Result = result;
        }

        public NetworkDisconnectResultCode Result { get; }

        public bool IsDisconnected => this.Result == NetworkDisconnectResultCode.Success;
    }
}
