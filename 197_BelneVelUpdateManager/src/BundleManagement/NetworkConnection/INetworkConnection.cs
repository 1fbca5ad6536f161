/*
 * A disposable connection attempt whose TryConnect returns an integer result.
 */
using System;

namespace BelneVel.UpdateManager.BundleManagement.NetworkConnection
{
    public interface INetworkConnection : IDisposable
    {
        int TryConnect();
    }
}
