/*
 * Creates NetworkConnection objects for a server path and a credential, rejecting null arguments
 * here instead of at connect time.
 */
using JetBrains.Annotations;

using System;

using INetworkCredential = System.Net.ICredentials;
using NetworkCredential = System.Net.NetworkCredential;

namespace BelneVel.UpdateManager.BundleManagement.NetworkConnection
{
    internal class NetworkConnectionFactory : INetworkConnectionFactory
    {
        public INetworkConnection Create([NotNull] string serverPath, [NotNull] NetworkCredential networkCredential)
        {
            if (serverPath == null)
            {
                throw new ArgumentNullException(nameof(serverPath));
            }

            if (networkCredential == null)
            {
                throw new ArgumentNullException(nameof(networkCredential));
            }

            // The returned object is not connected yet; the caller must call TryConnect and later
            // dispose it.
            return new NetworkConnection(serverPath, networkCredential);
        }
    }
}
