/*
 * Contract for a client of an update service that reports its address and connection state, can be
 * refreshed under a chosen RefreshMode, and answers whether upload, package provisioning and
 * restart behaviour are available.
 */
using System;

using BelneVel.Update.Core;

namespace BelneVel.Update.Client
{
    public interface IUpdateClient : IUpdateService, IDisposable
    {
        event EventHandler ConnectionStateChanged;

        event EventHandler<MissingFeatureEventArgs> FeatureMissing;

        string Address { get; }

        ConnectionState ConnectionState { get; }

        RefreshMode RefreshMode { get; set; }

        void Refresh();

        bool IsUploadAvailable();

        bool IsPackageProvisioningAvailable();

        bool IsRestartBehaviourAvailable();
    }
}
