/*
 * Wraps a Win32 connection to a network share. The constructor only stores the share name and the
 * credentials. TryConnect opens the connection through mpr.dll, and Dispose or the finalizer
 * cancels it by the same share name. Nothing here throws on a failed connect, so callers must
 * check the code that TryConnect returns.
 */
using JetBrains.Annotations;

using BelneVel.UpdateManager.Utils;

using System;
using System.Net;
using System.Runtime.InteropServices;

using INetworkCredential = System.Net.ICredentials;

namespace BelneVel.UpdateManager.BundleManagement.NetworkConnection
{
    public class NetworkConnection : INetworkConnection, IDisposable
    {
        private readonly INetworkCredential networkCredentials;
        private readonly string networkName;

        public NetworkConnection([NotNull] string networkName, [NotNull] INetworkCredential networkCredentials)
        {
            this.networkName = networkName ?? throw new ArgumentNullException(nameof(networkName));
            this.networkCredentials = networkCredentials ?? throw new ArgumentNullException(nameof(networkCredentials));
        }

        ~NetworkConnection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int TryConnect()
        {
            var netResource = new NetResource
            {
                Scope = ResourceScope.GlobalNetwork,
                ResourceType = ResourceType.Disk,
                DisplayType = ResourceDisplayType.Share,
                RemoteName = networkName
            };

            // For the NetworkCredential the factory supplies, GetCredential returns that same
            // credential, so the arguments passed here select nothing.
            var netCredential = networkCredentials.GetCredential(new Uri("http://localhost/"), string.Empty);
            // A domain is joined to the user with a backslash, so domain "dom" and user "svc" give
            // "dom\svc". Without a domain the bare user name is used.
            var userName = string.IsNullOrEmpty(netCredential.Domain) ? netCredential.UserName : $@"{netCredential.Domain}\{netCredential.UserName}";

            // Returns the Win32 result code, which is zero on success and a system error code
            // otherwise. Flags 0 keeps the connection out of the user's persistent connections.
            return WNetAddConnection2(netResource, netCredential.Password, userName, 0);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs from both Dispose and the finalizer, whatever the value of disposing. It forces
            // the cancellation even if files on the share are open.
            WNetCancelConnection2(networkName, 0, true);
        }

        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);

        /// <summary>
        /// The sequential layout and field order match the native NETRESOURCE structure that the
        /// API reads, so the fields must not be reordered. LocalName stays null, which makes the
        /// connection without a local drive letter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        [SonarSuppression("S1309", "S1144")]
        private class NetResource
        {
            public ResourceScope Scope;
            public ResourceType ResourceType;
            public ResourceDisplayType DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }
    }
}
