/*
 * Creates a network connection for a server path using the given credentials.
 */
using System.Net;

namespace BelneVel.UpdateManager.BundleManagement.NetworkConnection
{
    public interface INetworkConnectionFactory
    {
        INetworkConnection Create(string serverPath, NetworkCredential networkCredential);
    }
}
