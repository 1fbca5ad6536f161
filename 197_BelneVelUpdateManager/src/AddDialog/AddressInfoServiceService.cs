/*
 * Reports whether an update service address is reachable by probing it on a thread-pool task and
 * raising StateAvailable with the result. ChangeAddress queues the newest address as the
 * outstanding probe and cancels the running one. If no probe is running, it asks delayInvoker to
 * start RefreshConnectionState, which reports Unknown and then runs UpdateConnectionState. A
 * running probe picks up any address queued meanwhile before it finishes, so only one probe chain
 * runs at a time. probeLock guards currentProbeInfo, outstandingProbeInfo and probing, which these
 * methods share.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.UpdateManager.Utils;
using BelneVel.Update.Client;

namespace BelneVel.UpdateManager.AddDialog
{
    [ExcludeFromCodeCoverage]
    [SonarSuppression("S1309", "S3881")]
    internal class AddressInfoServiceService : IAddressInfoService, IDisposable
    {
        /// <summary>
        /// Wraps RefreshConnectionState with the 300 ms span set in the constructor; ChangeAddress
        /// triggers it only when no probe is running.
        /// </summary>
        private readonly DelayInvoker delayInvoker;

        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(AddressInfoServiceService));
        private readonly object probeLock = new object();

        /// <summary>
        /// This is the probe info that we are currently working on.
        /// </summary>
        private ProbeInfo currentProbeInfo;

        /// <summary>
        /// This is the probe info that is next, but which should be canceled
        /// if the probe info "jumps in front".
        /// </summary>
        private ProbeInfo outstandingProbeInfo;

        /// <summary>
        /// True from the moment UpdateConnectionState takes a probe until its finally block ends;
        /// while it is set, ChangeAddress only queues the address and leaves the probing to that
        /// block.
        /// </summary>
        private bool probing;

        private bool alreadyDisposed;

        public AddressInfoServiceService()
        {
            delayInvoker = new DelayInvoker(RefreshConnectionState, TimeSpan.FromMilliseconds(300));
        }

        public event EventHandler<AddressInfoEventArgs> StateAvailable;

        public void ChangeAddress(string address)
        {
            if (alreadyDisposed)
            {
                logger.Debug($"{nameof(AddressInfoServiceService)} already disposed");
            }

            lock (probeLock)
            {
                if (currentProbeInfo != null)
                {
                    // Marks the running probe stale so RaiseChangedEvent drops its result; the
                    // probe itself keeps running.
                    currentProbeInfo.Canceled = true;
                    logger.Debug($"Canceling probbe for address {currentProbeInfo.Address}.");
                }

                outstandingProbeInfo = new ProbeInfo
                {
                    Address = address,
                    State = ConnectionState.Unknown
                };

                logger.Debug($"Changed probing address to {address}.");
                if (probing)
                {
                    return;
                }
            }

            delayInvoker.CallActionDelayed();
        }

        private void RaiseChangedEvent(ProbeInfo probeInfo)
        {
            if (probeInfo == null)
            {
                return;
            }

            // Canceled probes stop here, so a result for an address that ChangeAddress has since
            // replaced never reaches StateAvailable.
            if (probeInfo.Canceled)
            {
                logger.Debug($"Skipping changed event for {probeInfo.Address} with because it was canceled.");
                return;
            }

            logger.Debug($"Raising changed event for {probeInfo.Address} with state {probeInfo.State}.");
            StateAvailable?.Invoke(this, new AddressInfoEventArgs(probeInfo.Address, probeInfo.State));
        }

        private void RefreshConnectionState()
        {
            // SetStateToUnknown runs on the thread pool, and UpdateConnectionState follows as a
            // continuation whatever the first task's outcome.
            Task
                .Run(
                    () =>
                        {
                            SetStateToUnknown();
                        })
                .ContinueWith(t => UpdateConnectionState());
        }

        private void SetStateToUnknown()
        {
            string probeAddress = outstandingProbeInfo?.Address;
            if (probeAddress != null)
            {
                StateAvailable?.Invoke(this, new AddressInfoEventArgs(probeAddress, ConnectionState.Unknown));
            }
        }

        private ProbeInfo UpdateConnectionState()
        {
            lock (probeLock)
            {
                // Promotes the queued probe to current and empties the queue, so a later
                // ChangeAddress both cancels this probe and queues a new one.
                currentProbeInfo = outstandingProbeInfo;
                outstandingProbeInfo = null;
                probing = true;
            }

            this.StateAvailable?.Invoke(this, new AddressInfoEventArgs(currentProbeInfo.Address, ConnectionState.Unknown));

            try
            {
                // Probe returning true maps to Connected and false to NotConnected; an exception
                // is caught below and reported as Unknown.
                currentProbeInfo.State = RestUpdateService.Probe(currentProbeInfo.Address)
                                            ? ConnectionState.Connected
                                            : ConnectionState.NotConnected;
                logger.Debug($"State of {currentProbeInfo.Address} is {currentProbeInfo.State}");

                return currentProbeInfo;
            }
            catch (Exception)
            {
                logger.Debug($"State of {currentProbeInfo.Address} is {ConnectionState.Unknown}");
                currentProbeInfo.State = ConnectionState.Unknown;
                return currentProbeInfo;
            }
            finally
            {
                bool hasOutstandingProbe;
                lock (probeLock)
                {
                    hasOutstandingProbe = outstandingProbeInfo != null;
                }

                // An address queued during this probe is probed now, recursively, before this call
                // reports. The nested call clears currentProbeInfo when done, so the outer
                // RaiseChangedEvent then gets null and returns without raising.
                if (hasOutstandingProbe)
                {
                    UpdateConnectionState();
                }

                lock (probeLock)
                {
                    probing = false;
                }

                try
                {
                    RaiseChangedEvent(currentProbeInfo);
                }
                finally
                {
                    // Clearing in a finally keeps currentProbeInfo null even if a StateAvailable
                    // handler throws, so the next ChangeAddress finds no finished probe to cancel.
                    lock (probeLock)
                    {
                        currentProbeInfo = null;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool isDisposing)
        {
            // Repeat calls return here, so delayInvoker is disposed at most once.
            if (alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                delayInvoker.Dispose();
            }

            alreadyDisposed = true;
        }

        private class ProbeInfo
        {
            public string Address { get; set; }

            public bool Canceled { get; set; }

            public ConnectionState State { get; set; }
        }
    }
}
