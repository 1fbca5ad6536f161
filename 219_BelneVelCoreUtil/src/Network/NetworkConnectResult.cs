/*
 * Wraps a connection result code; it counts as connected only for Success, and ReturnValue is the
 * code's numeric value.
 */
namespace BelneVel.CoreUtil.Network
{
    public class NetworkConnectResult
    {
        public NetworkConnectResult(NetworkConnectionResult result)
        {
            this.Result = result;
        }

        public NetworkConnectionResult Result { get; }

        public bool IsConnected => this.Result == NetworkConnectionResult.Success;

        /// <summary>
        /// The Win32 error code (0 on success).
        /// </summary>
        public int ReturnValue => (int)this.Result;
    }
}
