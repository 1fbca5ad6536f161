/*
 * Owns one loaded Rollout, the RolloutProxy objects handed out for it, and the refresher that
 * polls its targets. Each proxy registers through CreateProxy and is dropped when it is disposed.
 * The proxy count and the rollout state together decide whether the refresher runs and whether the
 * handler asks to be unloaded. Rollout events become SaveRequired requests, and target additions
 * and removals are mirrored into the refresher. SaveRequired and UnloadRequest are the owner's
 * hooks for persisting and unloading the rollout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Landalia.Logging;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    [DebuggerDisplay("{Rollout} ProxyCount={Proxies.Count}")]
    internal class RolloutHandler : IDisposable
    {
        private static readonly ILogger logger = LoggerFactory.GetLogger<RolloutHandler>();
        private bool disposed;
        /// <summary>
        /// Guards Proxies, which CreateProxy and proxy disposal modify and the refresher checks
        /// read.
        /// </summary>
        private readonly object proxyLock = new object();


        public RolloutHandler([JetBrains.Annotations.NotNull] Rollout rollout,
            [JetBrains.Annotations.NotNull] IRefresher<IRolloutTarget> refresher)
        {
            // The handler subscribes to the rollout here and detaches only in Dispose, so a
            // handler that is never disposed keeps receiving rollout events.
            Rollout = rollout ?? throw new ArgumentNullException("rollout");
            Refresher = refresher ?? throw new ArgumentNullException("refresher");

            rollout.SettingsChanged += OnSettingsChanged;
            rollout.StateChanged += OnStateChanged;
            rollout.TargetsChanged += OnTargtesChanged;

            Proxies = new List<RolloutProxy>();
            StartRefresherWhenRequired();
        }


        public event EventHandler<RolloutHandlerEventArgs> SaveRequired;
        public event EventHandler<RolloutHandlerEventArgs> UnloadRequest;


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        public IList<RolloutProxy> Proxies { get; }
        public IRollout Rollout { get; }
        internal IRefresher<IRolloutTarget> Refresher { get; }


        /// <summary>
        /// Handler and the Disposed subscription are set before the proxy is counted, so a disposed
        /// proxy is always removed from Proxies. The refresher check afterwards covers a first
        /// proxy on a rollout whose state needs a watcher.
        /// </summary>
        public IRollout CreateProxy()
        {
            var rollout = new RolloutProxy(Rollout);
            rollout.Handler = this;
            rollout.Disposed += OnProxyDisposed;

            lock (proxyLock)
            {
                Proxies.Add(rollout);
            }
            
            logger.Debug("Created proxy for rollout " + rollout.Name + " (Id:" + rollout.Id + ").");
            StartRefresherWhenRequired();
            return rollout;
        }


        /// <summary>
        /// Only marks every proxy deleted, which makes later calls through them throw; the rollout
        /// itself is not touched here.
        /// </summary>
        public void Delete()
        {
            foreach (var proxy in Proxies)
                proxy.Delete();
        }


        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The rollout is disposed before its events are detached, so anything it
                    // raises while disposing still reaches this handler.
                    if (Rollout != null)
                    {
                        Rollout.Dispose();
                        Rollout.SettingsChanged -= OnSettingsChanged;
                        Rollout.StateChanged -= OnStateChanged;
                        Rollout.TargetsChanged -= OnTargtesChanged;
                    }

                    Refresher?.Stop();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// After removal the refresher may stop, for example when the rollout is Monitoring and
        /// this was the last proxy, and the handler may ask to be unloaded.
        /// </summary>
        private void OnProxyDisposed(object sender, EventArgs e)
        {
            var proxy = sender as RolloutProxy;
            if (proxy != null)
            {
                proxy.Disposed -= OnProxyDisposed;
                lock (proxyLock)
                {
                    Proxies.Remove(proxy);
                    logger.Debug("Removed disposed rollout proxy for rollout " + proxy.Name + " (Id:" + proxy.Id + ").");

                }

                StopRefresherWhenPossible();
                CheckForPossibleUnload();
            }
        }

        /// <summary>
        /// Unloads only when the rollout is neither Active nor Preparation and no proxy is left.
        /// SaveRequired is raised before UnloadRequest so the state is persisted before the owner
        /// disposes this handler.
        /// </summary>
        private void CheckForPossibleUnload()
        {
            
            if (Rollout.State == RolloutState.Active || Rollout.State == RolloutState.Preparation)
                return;

            if (Proxies.Count > 0)
                return;
            
            SaveRequired?.Invoke(this, new RolloutHandlerEventArgs(Rollout));
            UnloadRequest?.Invoke(this, new RolloutHandlerEventArgs(Rollout));
        }

        private void OnSettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            SaveRequired?.Invoke(this, new RolloutHandlerEventArgs(Rollout));
        }

        private void OnTargtesChanged(object sender, RolloutTargetsChangedEventArgs e)
        {
            UpdateItems(e);

            SaveRequired?.Invoke(this, new RolloutHandlerEventArgs(Rollout));
        }

        /// <summary>
        /// Only Add and Remove actions are mirrored; any other action leaves the refresher's items
        /// unchanged.
        /// </summary>
        private void UpdateItems(RolloutTargetsChangedEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
                foreach (var item in e.AddedTargets)
                    Refresher.AddItem(item);

            if (e.Action == CollectionChangeAction.Remove)
                foreach (var item in e.RemovedTargets)
                    Refresher.RemoveItem(item);
        }

        /// <summary>
        /// Stop runs before Start. For example, moving from Active to Finished stops the refresher,
        /// while moving to Monitoring with one proxy open keeps it running.
        /// </summary>
        private void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            StopRefresherWhenPossible();
            StartRefresherWhenRequired();

            SaveRequired?.Invoke(this, new RolloutHandlerEventArgs(Rollout));
            CheckForPossibleUnload();
        }

        /// <summary>
        /// Active always starts the refresher. The listed states never do. Any other state, such as
        /// Monitoring, starts it only while at least one proxy exists.
        /// </summary>
        private void StartRefresherWhenRequired()
        {
            if (Rollout.State == RolloutState.Finished ||
                Rollout.State == default(RolloutState) ||
                Rollout.State == RolloutState.Canceled ||
                Rollout.State == RolloutState.Preparation ||
                Rollout.State == RolloutState.PreparationFailed)

                return;

            if (Rollout.State == RolloutState.Active)
            {
                Refresher.Start();
                return;
            }

            int count;
            lock (proxyLock)
            {
                count = Proxies.Count;
            }

            if (count > 0)
                Refresher.Start();
        }

        /// <summary>
        /// Active keeps the refresher running, and Monitoring stops it only once no proxy is left.
        /// Every other state stops it.
        /// </summary>
        private void StopRefresherWhenPossible()
        {
            
            if (Rollout.State == RolloutState.Active)
                return;

            if (Rollout.State == RolloutState.Monitoring)
            {
                int count;
                lock (proxyLock)
                {
                    count = Proxies.Count;
                }

                if (Rollout.State == RolloutState.Monitoring && count == 0)
                    Refresher.Stop();
                
                return;
            }

            Refresher.Stop();
        }
    }
}
