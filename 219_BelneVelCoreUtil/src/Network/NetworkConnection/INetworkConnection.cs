/*
 * Contracts for connecting to and disconnecting from a network server path. A factory binds the
 * server path and credentials, and the connection it returns is then driven by Connect, using
 * flags, and by Disconnect.
 */
using System.Net;
using JetBrains.Annotations;

namespace BelneVel.CoreUtil.Network.NetworkConnection
{
    public interface INetworkConnection
    {
        NetworkConnectResult Connect(NetworkConnectionType connectionType);

        NetworkDisconnectResult Disconnect(bool makeConnectionTemporary);
    }

    public interface INetworkConnectionFactory
    {
        [NotNull]
        INetworkConnection Create([NotNull] string serverPath, [NotNull] ICredentials networkCredential);
    }
}
