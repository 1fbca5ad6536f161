/*
 * Drives a project through prepare, install, activate, commit and rollback on several controllers
 * at once over duplex net.tcp channels. Each public step sends the same asynchronous request to
 * every proxy. It then blocks in WaitForAsyncAnswer until all answers arrive, a timeout passes, or
 * the keep-alive timer flags a silent controller, and ends each call in turn. Controllers report
 * progress through ActivationState, which refreshes the per-target timestamp in targetMap and
 * forwards progress to ProgressChanged. State gates the order: NotReady, PrepareCompleted,
 * Installed, Activated, with Processing in between and Canceled after Rollback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Timers;

using JetBrains.Annotations;

using BelneVel.Contracts;
using BelneVel.Contracts.Activation;
using BelneVel.Contracts.Behaviors;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.Services;

using ServiceModelEx;

using Version = BelneVel.Contracts.Version;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Proxies and targets are paired through each proxy instance, which is also passed as the
    /// asynchronous state so every result can be matched back to its device.
    /// </summary>
    [Obsolete]
    public class ProjectActivationFacade : IActivationServiceCallback, IDisposable
    {
        #region Private

        // The time span between each keep alive message
        private const int KeepAliveInterval = 30000;
        private const int PreparationTimeoutMinutes = 30;  // Timeout for starting prepare and install async callback

        private const int InactivityTimeoutMinutes = 30;   // Reliable transport channel inactivity timeout
        private const int InstallationTimeoutMinutes = 10;  // Timeout for starting install async callback
        /// <summary>
        /// Wait limit for Activate, Commit, GetActivationState and Rollback. Each pass in
        /// WaitForAsyncAnswer gets the full span again, so with three controllers finishing one
        /// after another the total can approach three times three minutes.
        /// </summary>
        private const int DefaultTimeoutMinutes = 3;

        /// <summary>
        /// Set by the timer thread when a monitored target has gone quiet. As an AutoResetEvent it
        /// stays signalled until one wait consumes it, and WaitForAsyncAnswer always places it last
        /// in the handle list.
        /// </summary>
        private readonly AutoResetEvent keepAliveErrorEvent = new AutoResetEvent(false);
        /// <summary>
        /// Ticks every 30 s, but only while a remote batch is running. Each step enables it before
        /// sending and disables it in a finally block.
        /// </summary>
        private readonly System.Timers.Timer keepAliveTimer = new System.Timers.Timer(KeepAliveInterval);

        private readonly DebugLogger onlineLogger = new DebugLogger("BelneVel.Online");

        private bool disposed;
        /// <summary>
        /// One proxy per target. Dispose sets it to null, after which every public step throws
        /// ObjectDisposedException before touching it.
        /// </summary>
        private SynchronizedCollection<IAsyncPackageActivationService> proxyList;
        /// <summary>
        /// Keyed by proxy instance. Every result loop recovers the proxy from AsyncState and looks
        /// up its device here, so a proxy missing from this map makes the lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<IAsyncPackageActivationService, TargetInfo> targetMap;

        /// <summary>
        /// Creates proxies for the given targets with default timeouts.
        /// </summary>
        /// <param name="targets">Targets the project should be activated on.</param>
        /// <exception cref="ArgumentNullException">Raises if targets is null.</exception>
        public ProjectActivationFacade(ProjectInfo project, IList<FullDeviceInfo> targets)
        {
            // Checked before anything else because CreateProxies reads targets.Count and
            // enumerates the list.
            if (targets == null)
            {
                throw new ArgumentNullException(nameof(targets));
            }

            Project = project ?? throw new ArgumentNullException(nameof(project));
            State = ProjectState.NotReady;
            // Errors uses the facade itself as its sync root, so its add, clear and copy calls
            // lock on this instance.
            Errors = new SynchronizedCollection<OnlineServiceFaultException>(this);

            // Creates one duplex channel per target with this facade as the callback object, and
            // fills targetMap as a side effect.
            proxyList = CreateProxies(targets);
            // The handler is wired here, but the timer stays disabled until a step enables it.
            keepAliveTimer.Elapsed += OnKeepAliveTimerElapsed;
        }

        /// <summary>
        /// Creates instance of ProjectActivationFacade working with the given proxies and targets.
        /// </summary>
        /// <param name="targets">Target map</param>
        /// <param name="proxies">List of proxies</param>
        /// <exception cref="ArgumentNullException">Raises if any parameter is null.</exception>
        /// <exception cref="ArgumentException">Raises if length of the lists are not equal.</exception>
        /// <remarks>
        /// The proxies and targets parameters hold corresponding pairs, i.e. targets[0] is associated with proxies[0].
        /// </remarks>
        internal ProjectActivationFacade(ProjectInfo project, IList<FullDeviceInfo> targets, IList<IAsyncPackageActivationService> proxies)
        {
            State = ProjectState.NotReady;
            Errors = new SynchronizedCollection<OnlineServiceFaultException>(this);

            if (targets == null)
            {
                throw new ArgumentNullException(nameof(targets));
            }

            // Pairs are formed by index, so equal counts are required. With targets [A, B] and
            // proxies [p0, p1], p0 maps to A and p1 maps to B.
            if (targets.Count != proxies.Count)
            {
                throw new ArgumentException(@"Invalid number of proxies!", nameof(proxies));
            }

            Project = project ?? throw new ArgumentNullException(nameof(project));
            // The proxies get a fresh private object as sync root, separate from the one Errors
            // uses.
            this.proxyList = new SynchronizedCollection<IAsyncPackageActivationService>(new object(), proxies);

            targetMap = new Dictionary<IAsyncPackageActivationService, TargetInfo>();

            for (int i = 0; i < targets.Count; ++i)
            {
                var targetInfo = new TargetInfo(targets[i]) { KeepAliveMonitoringEnabled = IsKeepAliveMonitoringSupported(targets[i]) };
                // Dictionary.Add throws ArgumentException if the same proxy instance appears twice
                // in the list.
                targetMap.Add(proxies[i], targetInfo);
            }

            keepAliveTimer.Elapsed += OnKeepAliveTimerElapsed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Collects per-controller faults from Commit, GetActivationState and Rollback instead of
        /// throwing them. It is cleared at the start of Commit, GetActivationState and
        /// PrepareInstallation.
        /// </summary>
        public SynchronizedCollection<OnlineServiceFaultException> Errors { get; private set; }

        public ProjectInfo Project { get; private set; }

        public ProjectState State { get; private set; }

        #endregion

        #region IActivationServiceCallback implementation

        /// <summary>
        /// Called by controllers over the duplex channel. Refreshing TimeStamp here is what keeps
        /// HasKeepAliveError false for a monitored target.
        /// </summary>
        public void ActivationState(ReportActivationState message)
        {
            try
            {
                // SingleOrDefault throws InvalidOperationException when two targets share a device
                // Id. That case is caught and logged, and no timestamp is refreshed for those
                // targets.
                var target = targetMap.Values.SingleOrDefault(ti => ti.Device.Id == message.Device.Id);
                if (target != null)
                {
                    target.TimeStamp = DateTime.Now;
                }
            }
            catch (InvalidOperationException ex)
            {
                onlineLogger.WriteException(ex);
            }

            // Workaround for Milestone1: ignore system time syncronization
            if (message.ProgressIndicator.ProgressMessageKey == ProgressKey.SyncingSytemTime)
            {
                return;
            }

            // assert progress event exists
            var progressChanged = ProgressChanged;
            // The event is read into a local first, so a handler removed by another thread between
            // the check and the call cannot cause a NullReferenceException.
            if (progressChanged == null)
            {
                return;
            }

            // raise progress event and protect from exceptions from the event handler
            try
            {
                // BeginInvoke queues the handlers on a thread pool thread, so the service callback
                // returns without waiting. The catch only sees failures of the BeginInvoke call
                // itself, because EndInvoke is never called to observe handler exceptions.
                progressChanged.BeginInvoke(this, new ProgressChangedEventArgs(message.ProgressIndicator.ProgressValue, message), null, null);
            }
            catch (Exception e)
            {
                DebugLogger.WriteInfo("Online", "ActivationServiceCallback: Exception caught See details: '" + e.Message + "'");
            }
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            // Dispose(true) closes the channels, and SuppressFinalize then skips the finalizer,
            // which would only stop the timer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public

        /// <summary>
        /// Deletes the pending non-finished packages and installs the given project.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="InvalidOperationException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public void Activate()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            // Only an installed project can be activated. After a failure State stays Processing,
            // so calling Activate again throws here.
            if (State != ProjectState.Installed)
            {
                throw new InvalidOperationException($"Activate in wrong state: {State}");
            }

            State = ProjectState.Processing;
            keepAliveTimer.Enabled = true;
            try
            {
                var results = new List<IAsyncResult>(proxyList.Count);
                var handles = new List<WaitHandle>(proxyList.Count);
                foreach (var proxy in proxyList)
                {
                    // All calls are started before any wait, so the controllers work in parallel.
                    // The proxy is passed as async state so the result loop can map each
                    // IAsyncResult back to its device.
                    var ar = proxy.BeginActivation(null, proxy);
                    handles.Add(ar.AsyncWaitHandle);
                    results.Add(ar);
                }

                // Returns only when every call has completed. It throws
                // OnlineServiceFaultException on timeout or keep-alive loss, and the started calls
                // are then left unended.
                WaitForAsyncAnswer(handles, TimeSpan.FromMinutes(DefaultTimeoutMinutes));

                foreach (var ar in results)
                {
                    var proxy = (IAsyncPackageActivationService)ar.AsyncState;
                    var target = targetMap[proxy].Device;
                    try
                    {
                        proxy.EndActivation(ar);
                    }
                    catch (Exception e)
                    {
                        // ExceptionHandler.Handle translates the fault for this device; when it
                        // returns null, the original exception is rethrown. The first failing
                        // controller ends the loop, so later results are not ended.
                        throw ExceptionHandler.Handle(e, target) ?? e;
                    }
                }
            }
            finally
            {
                // Stopping the timer in finally keeps it from flagging keep-alive errors between
                // steps, whether or not the batch succeeded.
                keepAliveTimer.Enabled = false;
            }

            // Reached only after every controller ended its activation without error.
            State = ProjectState.Activated;
            onlineLogger.WriteInfo($"ProjectActivationFacade.Activate {Project}");
        }

        /// <summary>
        /// Activates the newly installed package after the inline copy has been completed.
        /// </summary>
        /// <returns>List of modifications which would be done by this operation.</returns>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="InvalidOperationException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public IList<ModificationBase> ActivateComplete()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            // Each transactional phase commits on success and rolls back and rethrows on failure,
            // so an exception from any phase leaves this method at that point.
            var modificationList = PrepareInstallationTransactional();
            // Each following phase runs only when the previous one left its expected state. The
            // modification list from preparation is returned in every case.
            if (State != ProjectState.PrepareCompleted)
            {
                return modificationList;
            }

            InstallTransactional();
            if (State != ProjectState.Installed)
            {
                return modificationList;
            }

            ActivateTransactional();
            return modificationList;
        }

        /// <summary>
        /// Activates the newly installed package after the inline copy has been completed.
        /// Rolls back in case of error.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="InvalidOperationException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public void ActivateTransactional()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            try
            {
                // Any exception from Activate, including an invalid state or a timeout, triggers
                // Rollback before it is rethrown. If Rollback itself throws, that exception
                // propagates instead.
                Activate();
            }
            catch (Exception)
            {
                Rollback();
                throw;
            }

            // Runs only after a successful Activate. Commit records per-controller failures in
            // Errors instead of throwing them.
            Commit();
        }

        /// <summary>
        /// Commits the pending install operation on the controllers.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public void Commit()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            // Cleared first, so after the call Errors holds only this commit's failures.
            Errors.Clear();
            keepAliveTimer.Enabled = true;
            try
            {
                var results = new List<IAsyncResult>(proxyList.Count);
                var handles = new List<WaitHandle>(proxyList.Count);
                foreach (var proxy in proxyList)
                {
                    try
                    {
                        // Failures to start a commit are recorded through DelayedErrorHandling
                        // rather than thrown, so every controller is still asked to commit. Only a
                        // timeout or keep-alive loss in the wait throws.
                        var ar = proxy.BeginCommit(null, proxy);
                        handles.Add(ar.AsyncWaitHandle);
                        results.Add(ar);
                    }
                    catch (Exception e)
                    {
                        DelayedErrorHandling(proxy, e);
                    }
                }

                WaitForAsyncAnswer(handles, TimeSpan.FromMinutes(DefaultTimeoutMinutes));

                foreach (var ar in results)
                {
                    var proxy = (IAsyncPackageActivationService)ar.AsyncState;
                    try
                    {
                        proxy.EndCommit(ar);
                    }
                    catch (Exception e)
                    {
                        DelayedErrorHandling(proxy, e);
                    }
                }
            }
            finally
            {
                keepAliveTimer.Enabled = false;
            }

            // Commit leaves State unchanged, so the state set by the preceding step remains.
            onlineLogger.WriteInfo($"ProjectActivationFacade.Committed {Project}");
        }

        /// <summary>
        /// Called to check the current activation state and progress
        /// </summary>
        /// <returns>List of activation state and progress</returns>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        public IList<ActivationState> GetActivationState()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            var result = new SynchronizedCollection<ActivationState>(this);
            // Reset so Errors reports only failures from this query.
            Errors.Clear();

            var results = new List<IAsyncResult>(proxyList.Count);
            var handles = new List<WaitHandle>(proxyList.Count);
            foreach (var apCallback in proxyList)
            {
                try
                {
                    var ar = apCallback.BeginGetActivationState(null, apCallback);
                    handles.Add(ar.AsyncWaitHandle);
                    results.Add(ar);
                }
                catch (Exception e)
                {
                    DelayedErrorHandling(apCallback, e);
                }
            }

            WaitForAsyncAnswer(handles, TimeSpan.FromMinutes(DefaultTimeoutMinutes));

            foreach (var ar in results)
            {
                if (ar != null)
                {
                    var proxy = (IAsyncPackageActivationService)ar.AsyncState;
                    try
                    {
                        var answer = proxy.EndGetActivationState(ar);
                        // Each answer is paired with its device from targetMap. Controllers whose
                        // call failed are absent from the result and appear in Errors instead.
                        result.Add(new ActivationState { Device = targetMap[proxy].Device, ActivationLog = answer.ActivationLog, Project = answer.Project, State = answer.State });
                    }
                    catch (Exception e)
                    {
                        DelayedErrorHandling(proxy, e);
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Copy the previously prepared project files to the given controllers (already copied files will be skipped, files which are not on the controllers anymore will be deleted).
        /// </summary>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="InvalidOperationException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public void Install()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            // Requires PrepareCompleted. Any other state, including Processing left behind by a
            // failed earlier step, throws.
            if (State != ProjectState.PrepareCompleted)
            {
                throw new InvalidOperationException($"Initialize in wrong state: {State}");
            }

            State = ProjectState.Processing;

            // One request object is shared by all proxies.
            var requestInstallation = new RequestInstallation { ProjectInfo = Project };
            keepAliveTimer.Enabled = true;
            try
            {
                var results = new List<IAsyncResult>(proxyList.Count);
                var handles = new List<WaitHandle>(proxyList.Count);
                foreach (var proxy in proxyList)
                {
                    var ar = proxy.BeginInstallation(requestInstallation, null, proxy);
                    handles.Add(ar.AsyncWaitHandle);
                    results.Add(ar);
                }

                // Installation gets 10 minutes per wait instead of the default 3.
                WaitForAsyncAnswer(handles, TimeSpan.FromMinutes(InstallationTimeoutMinutes));

                foreach (var ar in results)
                {
                    var proxy = (IAsyncPackageActivationService)ar.AsyncState;
                    var target = targetMap[proxy].Device;
                    try
                    {
                        proxy.EndInstallation(ar);
                    }
                    catch (Exception e)
                    {
                        throw ExceptionHandler.Handle(e, target) ?? e;
                    }
                }
            }
            finally
            {
                keepAliveTimer.Enabled = false;
            }

            State = ProjectState.Installed;
            onlineLogger.WriteInfo($"ProjectActivationFacade.Initialize {Project}");
        }

        /// <summary>
        /// Copies the project files to the given controllers and rolls back in case of error.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="InvalidOperationException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public void InstallTransactional()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            try
            {
                // Same rollback-on-failure, commit-on-success pattern as ActivateTransactional,
                // wrapped around Install.
                Install();
            }
            catch (Exception)
            {
                Rollback();
                throw;
            }

            Commit();
        }

        /// <summary>
        /// Copies the project files from controller to the given controllers to network share (so better lock ancestor folder!).
        /// </summary>
        /// <returns>List of modifications which would be done by this operation.</returns>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="InvalidOperationException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public IList<ModificationBase> PrepareInstallation()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            // Preparation is accepted only on a facade still in NotReady. After Rollback the state
            // is Canceled, which no step accepts, so a new facade is needed to start over.
            if (State != ProjectState.NotReady)
            {
                throw new InvalidOperationException($"PrepareInstallation in wrong state: {State}");
            }

            Errors.Clear();
            State = ProjectState.Processing;

            var modificationList = new List<ModificationBase>();
            var requestPreInstallation = new RequestPreInstallation { ProjectInfo = Project };
            keepAliveTimer.Enabled = true;
            try
            {
                var results = new List<IAsyncResult>(proxyList.Count);
                var handles = new List<WaitHandle>(proxyList.Count);
                foreach (var proxy in proxyList)
                {
                    var ar = proxy.BeginPrepareInstallation(requestPreInstallation, null, proxy);
                    handles.Add(ar.AsyncWaitHandle);
                    results.Add(ar);
                }

                // Preparation gets 30 minutes per wait.
                WaitForAsyncAnswer(handles, TimeSpan.FromMinutes(PreparationTimeoutMinutes));

                foreach (var ar in results)
                {
                    var proxy = (IAsyncPackageActivationService)ar.AsyncState;
                    var target = targetMap[proxy].Device;
                    RespondPreInstallation answer;
                    try
                    {
                        answer = proxy.EndPrepareInstallation(ar);
                    }
                    catch (Exception e)
                    {
                        throw ExceptionHandler.Handle(e, target) ?? e;
                    }

                    // Controllers without planned modifications add nothing. Every other
                    // controller contributes one category named after its host name, so two
                    // controllers with changes yield a list of two categories.
                    if (answer.PlanedModifications != null)
                    {
                        var category = new ModificationCategory(target.HostName) { Children = answer.PlanedModifications };
                        modificationList.Add(category);
                    }
                }
            }
            finally
            {
                keepAliveTimer.Enabled = false;
            }

            State = ProjectState.PrepareCompleted;
            onlineLogger.WriteInfo($"ProjectActivationFacade.PrepareInitialize {Project}");
            return modificationList;
        }

        /// <summary>
        /// Copies the project files from controller to the given controllers to network share (so better lock ancestor folder!).
        /// Rolls back in case of error.
        /// </summary>
        /// <returns>List of modifications which would be done by this operation.</returns>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        /// <exception cref="InvalidOperationException">Raises, if the object state is not valid.</exception>
        /// <exception cref="TimeoutException">Raises, if receive keep alive failed.</exception>
        public IList<ModificationBase> PrepareInstallationTransactional()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            IList<ModificationBase> result;
            try
            {
                result = PrepareInstallation();
            }
            catch (Exception e)
            {
                // The original message is logged before Rollback runs, so it is kept even if
                // Rollback throws in its place.
                onlineLogger.WriteError("Error during PrepareInstallation: " + e.Message);
                Rollback();
                throw;
            }

            Commit();
            return result;
        }

        /// <summary>
        /// Rollbacks the project installation/activation to the last startup state.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Raises, if the object state is not valid.</exception>
        public void Rollback()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The ProjectActivationFacade is already disposed!");
            }

            onlineLogger.WriteInfo("Doing Rollback.");
            keepAliveTimer.Enabled = true;
            try
            {
                var results = new List<IAsyncResult>(proxyList.Count);
                var handles = new List<WaitHandle>(proxyList.Count);
                foreach (var proxy in proxyList)
                {
                    try
                    {
                        // Failures to start or end a rollback are recorded per controller, so
                        // every controller is still asked to roll back.
                        var ar = proxy.BeginRollback(null, proxy);
                        handles.Add(ar.AsyncWaitHandle);
                        results.Add(ar);
                    }
                    catch (Exception e)
                    {
                        DelayedErrorHandling(proxy, e);
                    }
                }

                WaitForAsyncAnswer(handles, TimeSpan.FromMinutes(DefaultTimeoutMinutes));

                foreach (var ar in results)
                {
                    var proxy = (IAsyncPackageActivationService)ar.AsyncState;
                    try
                    {
                        proxy.EndRollback(ar);
                    }
                    catch (Exception e)
                    {
                        DelayedErrorHandling(proxy, e);
                    }
                }
            }
            catch (Exception e)
            {
                // Only failures outside the per-proxy handlers reach here, chiefly the timeout or
                // keep-alive exception from WaitForAsyncAnswer. State then keeps its previous
                // value.
                onlineLogger.WriteError($"Error during rollback: {e}");
                throw;
            }
            finally
            {
                keepAliveTimer.Enabled = false;
            }

            // Canceled is final for this facade, since no step accepts it as a starting state.
            State = ProjectState.Canceled;
            onlineLogger.WriteInfo($"ProjectActivationFacade.Activate {Project}");
        }

        /// <summary>
        /// The event raised, when the service success to connect.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        #endregion

        #region Private implementation

        private static IAsyncPackageActivationService GetActivationNetTcpProxy(IActivationServiceCallback callback, string address)
        {
            // The port comes from the client configuration entry named Activation, and the
            // endpoint path is PackageActivation on the target's address.
            ServiceInfoConfigElement configuration = ProxyFactoryHelper.GetClientConfiguration("Activation");
            var epa = ProxyFactoryHelper.CreateEndpoint("net.tcp", address, configuration.Port, "PackageActivation");

            // The second constructor argument turns on a reliable session, whose settings are set
            // below.
            var disReliableSessionBinding =
            new NetTcpBinding(SecurityMode.None, true)
            {
                // open timeout only for the case the controller doesn't exist
                // don't use infinit because then hang if controller is not connected
                OpenTimeout = new TimeSpan(0, 0, 30),

                // use high timeout (35 min) for the case the device is on a slow
                // connection since we have big files
                SendTimeout = new TimeSpan(0, 35, 0),

                CloseTimeout = new TimeSpan(0, 0, 5)
            };
            disReliableSessionBinding.ReliableSession.Ordered = true;
            // The reliable session drops after 30 minutes without traffic.
            disReliableSessionBinding.ReliableSession.InactivityTimeout = new TimeSpan(0, InactivityTimeoutMinutes, 0);

            // The duplex factory routes controller callbacks to the given callback object, which
            // is this facade, so they arrive in ActivationState.
            var factory = new DuplexChannelFactory<IAsyncPackageActivationService, IActivationServiceCallback>(callback, disReliableSessionBinding, epa);
            factory.Endpoint.Behaviors.Add(new CultureBehavior());
            // The factory is not kept; only the channel it creates is returned, and Dispose later
            // closes it.
            return factory.CreateChannel();
        }

        private static Version GetVersion(string firmwareVersion)
        {
            string extension;
            // The extension part from ExtendedParse is discarded; only the Version is used.
            return Version.ExtendedParse(firmwareVersion, null, out extension);
        }

        private static Func<TargetInfo, bool> HasKeepAliveError()
        {
            // A monitored target counts as lost when its last callback is older than two timer
            // intervals plus 3 s: 2 × 30000 + 3000 = 63000 ms. A target last heard from 64 s ago
            // fails, while one heard from 60 s ago does not. Targets without monitoring never
            // fail.
            return ti => ti.KeepAliveMonitoringEnabled && ti.TimeStamp.AddMilliseconds(2 * KeepAliveInterval + 3000) < DateTime.Now;
        }

        private static bool IsKeepAliveMonitoringSupported(FullDeviceInfo target)
        {
            // Targets without a firmware version get no keep-alive monitoring.
            if (target?.FirmwareVersion == null)
            {
                return false;
            }

            var firmwareVersion = GetVersion(target.FirmwareVersion);

            // Current host implementation will be supported in Milestone2 release.
            if (firmwareVersion.Major > 8)
            {
                return true;
            }
            if (firmwareVersion.Major == 8 && firmwareVersion.Minor > 1)
            {
                return true;
            }
            // Within 8.1 only revisions above 63 qualify: 8.1.64 enables monitoring and 8.1.63
            // does not. Any 8.2 or later version passes above, and any 7.x version fails.
            return firmwareVersion.Major == 8 && firmwareVersion.Minor == 1 && firmwareVersion.Revision > 63;
        }

        private SynchronizedCollection<IAsyncPackageActivationService> CreateProxies(IList<FullDeviceInfo> targets)
        {
            // targetMap is created here as a side effect, so this must run before any lookup in
            // it.
            var proxies = new SynchronizedCollection<IAsyncPackageActivationService>(targets.Count);
            targetMap = new Dictionary<IAsyncPackageActivationService, TargetInfo>(targets.Count);
            foreach (var target in targets)
            {
                // Each target gets its own new channel in list order, so even duplicate targets
                // map to distinct proxy keys.
                var proxy = GetActivationNetTcpProxy(this, target.BaseAddress);
                proxies.Add(proxy);

                var targetInfo = new TargetInfo(target) { KeepAliveMonitoringEnabled = IsKeepAliveMonitoringSupported(target) };
                targetMap.Add(proxy, targetInfo);
            }

            return proxies;
        }

        private void DelayedErrorHandling(IAsyncPackageActivationService activationService, Exception ex)
        {
            // Requires the proxy to be in targetMap; a missing key throws KeyNotFoundException out
            // of the calling catch block.
            var target = targetMap[activationService].Device;
            // Translated faults are queued in Errors for the caller to inspect later. When Handle
            // returns null, the raw exception is only logged.
            var myException = ExceptionHandler.Handle(ex, target);
            if (myException != null)
            {
                Errors.Add(myException);
            }
            else
            {
                onlineLogger.WriteException(ex);
            }
        }

        private void OnKeepAliveTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread pool thread every 30 s while a batch is active. It only signals the
            // event, and the waiting thread raises the error.
            if (targetMap.Values.Any(HasKeepAliveError()))
            {
                keepAliveErrorEvent.Set();
            }
        }

        private void WaitForAsyncAnswer(IList<WaitHandle> handles, TimeSpan timeOut)
        {
            // add keep alive error event handle
            handles.Add(keepAliveErrorEvent);

            // The keep-alive event is always last, so the loop ends when only it is left. With
            // three proxies the list is [h0, h1, h2, k], and completed calls are removed until [k]
            // remains. The caller's list is changed in place.
            while (handles.Count > 1)
            {
                // The timeout restarts on every pass, so it limits the gap between two completions
                // rather than the whole wait.
                int handle = WaitHandle.WaitAny(handles.ToArray(), timeOut);
                if (handle == WaitHandle.WaitTimeout)
                {
                    onlineLogger.WriteError($"Asynchronous operation was not finished within {timeOut} in project activation client.");
                    throw new OnlineServiceFaultException(ExceptionHandler.CreateErrorInfo(ExceptionSource.Client, ErrorCode.ClientSiteTimeOut, null));
                }

                // Index Count - 1 is the keep-alive event. WaitAny returns the lowest signalled
                // index, so finished calls are removed before a pending keep-alive error is
                // reported.
                if (handle == handles.Count - 1)
                {
                    // The first lost target found is named in the error. If its timestamp was
                    // refreshed after the timer fired, failedTarget is null and the error carries
                    // no device.
                    var failedTarget = targetMap.Values.FirstOrDefault(HasKeepAliveError());
                    var myException = ExceptionHandler.CreateErrorInfo(ExceptionSource.Client, ErrorCode.KeepAliveTimeOut, failedTarget?.Device);
                    onlineLogger.WriteError($"No keep alive received for {KeepAliveInterval} ms from controller in project activation client.");
                    throw new OnlineServiceFaultException(myException) { TargetDevice = failedTarget?.Device };
                }

                // Removing the finished handle keeps WaitAny from returning it again on the next
                // pass.
                handles.RemoveAt(handle);
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="ProjectActivationFacade"/> is reclaimed by garbage collection.
        /// </summary>
        ~ProjectActivationFacade()
        {
            // The finalizer passes false, so only the timer is stopped and the channels are left
            // alone.
            Dispose(false);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ProjectActivationFacade"/> and
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged resources;
        /// <see langword="false"/> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls after a full dispose return at once.
            if (disposed)
            {
                return;
            }

            if (keepAliveTimer != null)
            {
                // Stopped on both paths so no further Elapsed callbacks run against the facade.
                keepAliveTimer.Enabled = false;
            }

            // Channels are closed only on the explicit Dispose path. On the finalizer path the
            // method returns here, and disposed stays false.
            if (!disposing || proxyList == null)
            {
                return;
            }

            try
            {
                // Only channels that are not Faulted are closed, since Close on a faulted channel
                // throws. Each Close failure is traced, and the loop continues.
                foreach (var proxy in proxyList.OfType<IClientChannel>().Where(c => c.State != CommunicationState.Faulted))
                {
                    try
                    {
                        proxy.Close();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine($"*** Error in {nameof(ProjectActivationFacade)}.{nameof(Dispose)}! {e}");
                    }
                }
            }
            finally
            {
                // Cleared and flagged in finally, so the facade counts as disposed even if
                // enumerating the channels throws.
                proxyList = null;
                disposed = true;
            }
        }

        /// <summary>
        /// Per-target keep-alive record. ActivationState writes TimeStamp on the callback thread
        /// while the timer reads it on a pool thread.
        /// </summary>
        private class TargetInfo
        {
            public TargetInfo(FullDeviceInfo deviceInfo)
            {
                Device = deviceInfo;
                // TimeStamp starts at construction, so the 63 s window of a monitored target runs
                // from then until its first callback.
                TimeStamp = DateTime.Now;
                KeepAliveMonitoringEnabled = false;
            }

            public FullDeviceInfo Device { get; private set; }

            public bool KeepAliveMonitoringEnabled { get; set; }

            public DateTime TimeStamp { get; set; }
        }

        #endregion
    }
}
