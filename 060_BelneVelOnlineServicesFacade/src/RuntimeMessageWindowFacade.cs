using System;
using System.Threading;
using BelneVel.Contracts.Monitoring;
using System.ServiceModel;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using System.Collections.Generic;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Use this facade to get access to the runtime messages at the Smartpad.
    /// We recommend to subscribe for the MessagesChanged event.
    /// </summary>
    public class RuntimeMessageWindowFacade : DuplexFacadeBase<IRuntimeMessageWindowService, IRuntimeMessageWindowServiceCallback>, IRuntimeMessageWindowFacade
    {
        #region Fields

        /// <summary>
        /// 20000 ms, so a ping starts 20 s after the previous one finished. The timer is one-shot
        /// and rearmed after each successful ping.
        /// </summary>
        private const int CheckInterval = 20000;

        private readonly object syncObj;

        /// <summary>
        /// Only the default. The parameterless constructor replaces it with "MessageWindow", so the
        /// endpoint depends on which constructor was used.
        /// </summary>
        private readonly string endPointName = "RuntimeMessageWindow";

        private Timer checkTimer;

        private EventHandler<ConnectionErrorEventArgs> connectionErrorOccurred;
        private EventHandler<MessagesChangedEventArgs> messagesChanged;

        private bool subscribedForMessageChanges;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeMessageWindowFacade"/> class.
        /// </summary>
        /// <param name="target">The <see cref="DeviceInfo"/> object which describes the target end point.</param>
        public RuntimeMessageWindowFacade(DeviceInfo target)
            : this(target, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeMessageWindowFacade"/> class.
        /// </summary>
        /// <param name="target">The <see cref="DeviceInfo"/> object which describes the target end point.</param>
        /// <param name="credentialProvider">The user credential provider.</param>
        public RuntimeMessageWindowFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
            // Every address-based constructor reaches this one, so syncObj is set for all of them.
            // The parameterless constructor sets it separately.
            syncObj = new object();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeMessageWindowFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The address of the controller, eg "172.31.1.1" or "192.168.1.5" etc..</param>
        /// <param name="credentialProvider">The user credential provider.</param>
        public RuntimeMessageWindowFacade(string targetAddress, ICredentialProvider credentialProvider)
            : this(new DeviceInfo() { BaseAddress = targetAddress }, credentialProvider)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeMessageWindowFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The address of the controller, eg "172.31.1.1" or "192.168.1.5" etc..</param>
        public RuntimeMessageWindowFacade(string targetAddress)
            : this(new DeviceInfo() { BaseAddress = targetAddress }, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeMessageWindowFacade"/> class.
        /// The controller to which this facade connects will be the one specified through ControllerList.InstallPath.
        /// If ControllerList.InstallPath does not contain a value, "127.0.0.1" will be used as controller address.
        /// </summary>
        public RuntimeMessageWindowFacade()
            : base()
        {
            // Uses a different endpoint name than the address-based constructors.
            this.endPointName = "MessageWindow";
            this.syncObj = new object();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when runtime messages in the SmartHmi instance, controlled by this facade, have been changed.
        /// </summary>
        public event EventHandler<MessagesChangedEventArgs> MessagesChanged
        {
            add
            {
                this.messagesChanged += value;
                // Only the change from no handlers to some handlers, or back, makes a remote call.
                // This call can throw, so += and -= on this event can throw.
                RefreshMessageChangesSubscription();
            }
            remove
            {
                this.messagesChanged -= value;
                RefreshMessageChangesSubscription();
            }
        }

        /// <summary>
        /// Occurs when a communication error to the controller occurs.
        /// </summary>
        public event EventHandler<ConnectionErrorEventArgs> ConnectionErrorOccurred
        {
            add
            {
                // No remote call here. Connection errors are only detected while the check timer
                // runs, which is only while MessagesChanged has handlers.
                this.connectionErrorOccurred += value;
            }
            remove
            {
                this.connectionErrorOccurred -= value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the messages that can be acknowledged.
        /// </summary>
        /// <returns>A list of runtime messages that can be acknowledged. If there are no messages that can be acknowledged, an empty list is returned.</returns>
        public IList<RuntimeDisplayMessage> GetMessages()
        {
            return ExecuteRequest(p => p.GetMessages(), "GetMessages");
        }

        /// <summary>
        /// Determines whether the window service endpoint is reachable.
        /// </summary>
        /// <returns>Whether the window service endpoint is reachable.</returns>
        public bool IsEndpointReachable()
        {
            // The probe gets its own callback with a null facade, so nothing it receives is raised
            // on this instance.
            return CheckForEndpoint.IsEndpointReachable<IRuntimeMessageWindowService>(Target.BaseAddress, GetEndPointName(), new CallbackInstance(null));
        }

        #endregion

        #region overrides

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        /// <param name="disposing">Whether we are 
        /// disposing (instead of finalizing)</param>
        protected override void Dispose(bool disposing)
        {
            // The timer is released first so no further connection check is scheduled once the
            // channel is torn down.
            DisposeCheckTimer();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the required end point name.
        /// </summary>
        /// <returns>The required end point name.</returns>
        protected override string GetEndPointName()
        {
            return this.endPointName;
        }

        /// <summary>
        /// Gets the proxy settings.
        /// </summary>
        protected override ProxySettings GetProxySettings()
        {
            ProxySettings s = base.GetProxySettings();
            // Caps a ping at 10 s. A timeout lands in the generic catch of ExecuteConnectionCheck
            // and is reported as ControllerNotReachable.
            s.ReceiveTimeout = TimeSpan.FromSeconds(10);
            s.SendTimeout = TimeSpan.FromSeconds(10);

            return s;
        }

        /// <summary>
        /// Gets the callback instance.
        /// </summary>
        /// <returns>The callback instance.</returns>
        protected override IRuntimeMessageWindowServiceCallback GetCallbackInstance()
        {
            // Passes this facade so server notifications reach RaiseMessagesChanged.
            return new CallbackInstance(this);
        }

        #endregion

        private void RefreshMessageChangesSubscription()
        {
            // After disposal, add and remove only update the delegate and make no remote call.
            if (IsDisposed)
            {
                return;
            }

            try
            {
                // Serializes concurrent add and remove so the remote subscription, timer and flag
                // change together.
                lock (syncObj)
                {
                    if ((this.messagesChanged == null) && this.subscribedForMessageChanges)
                    {
                        // The handler was already removed. If this call throws, the flag stays
                        // true and the timer keeps running, so a later remove retries the
                        // unsubscribe.
                        ExecuteRequest(p =>
                        {
                            p.UnsubscribeFromMessageChanges();
                        }, "UnsubscribeFromMessageChanges");

                        DisposeCheckTimer();

                        this.subscribedForMessageChanges = false;
                    }
                    else if ((this.messagesChanged != null) && !this.subscribedForMessageChanges)
                    {
                        // If this call throws, the handler stays attached but the flag stays false
                        // and no timer starts. The next add or remove retries the subscribe.
                        ExecuteRequest(p =>
                        {
                            p.SubscribeForMessageChanges();
                        }, "SubscribeForMessageChanges");

                        InitializeCheckTimer();

                        this.subscribedForMessageChanges = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including remote faults, is rethrown from the event accessor
                // after conversion by ExceptionHandler.Handle.
                throw ExceptionHandler.Handle(ex, Target);
            }
        }

        #region Methods
        private void InitializeCheckTimer()
        {
            // Repeated subscribes do not create a second timer.
            if (checkTimer != null)
            {
                return;
            }

            // Period Infinite makes this one-shot, so checks never overlap.
            checkTimer = new Timer(ExecuteConnectionCheck, null, CheckInterval, System.Threading.Timeout.Infinite);
        }

        private void DisposeCheckTimer()
        {
            if (checkTimer == null)
            {
                return;
            }

            // Stopped before disposal so no further callback is queued.
            checkTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            checkTimer.Dispose();
            checkTimer = null;
        }

        private void ExecuteConnectionCheck(object state)
        {
            try
            {
                StopCheckTimer();
                ExecuteRequest(p => p.Ping(), "Ping");
                // Rearmed only after a successful ping. A slow ping therefore delays the next
                // check by up to the 10 s timeout.
                StartCheckTimer();
            }
            catch (FaultException<MessageInfo> ex)
            {
                // The facade disposes itself before raising the event, so handlers receive a
                // sender that is already disposed.
                Dispose();

                // A MessageInfo fault carries the controller's own error, which is converted by
                // Handle instead of being reported as unreachable.
                var oseEx = ExceptionHandler.Handle(ex, this.Target);
                this.RaiseConnectionErrorOccurred(new ConnectionErrorEventArgs(oseEx));
            }
            catch (Exception ex)
            {
                // Any other failure, including timeouts, is reported as ControllerNotReachable
                // with the original exception as inner exception.
                OnlineServiceFaultException onlineServiceFaultException = 
                    new OnlineServiceFaultException(
                        ExceptionHandler.CreateErrorInfo(
                            ExceptionSource.Controller,
                            ErrorCode.ControllerNotReachable,
                            this.Target,
                            this.Target.BaseAddress),
                        ex);

                Dispose();

                RaiseConnectionErrorOccurred(new ConnectionErrorEventArgs(onlineServiceFaultException));
            }
        }

        private void StartCheckTimer()
        {
            // Does nothing once the timer was disposed, so a ping that finishes after
            // unsubscribing does not restart checks.
            checkTimer?.Change(CheckInterval, System.Threading.Timeout.Infinite);
        }

        private void StopCheckTimer()
        {
            checkTimer?.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Callbacks are not marshalled to the caller's synchronization context, so MessagesChanged
        /// handlers run on a service thread and UI code must marshal itself.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false)]
        private class CallbackInstance : IRuntimeMessageWindowServiceCallback
        {
            private readonly RuntimeMessageWindowFacade runtimeMessageWindowFacade;

            public CallbackInstance(RuntimeMessageWindowFacade runtimeMessageWindowFacade)
            {
                this.runtimeMessageWindowFacade = runtimeMessageWindowFacade;
            }

            public void OnMessagesChanged(RuntimeDisplayMessageChanges changes)
            {
                // The facade is null for the instance used by IsEndpointReachable, which makes
                // notifications a no-op there.
                runtimeMessageWindowFacade?.RaiseMessagesChanged(new MessagesChangedEventArgs(changes));
            }
        }
        #endregion

        #region event implementation
        /// <summary>
        /// Raises the ConnectionErrorOccurred event.
        /// </summary>
        protected virtual void RaiseConnectionErrorOccurred(ConnectionErrorEventArgs e)
        {
            // Raised on the timer thread and deliberately not guarded by IsDisposed, because the
            // facade is disposed just before this is raised.
            this.connectionErrorOccurred?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the MessagesChanged event.
        /// </summary>
        protected virtual void RaiseMessagesChanged(MessagesChangedEventArgs e)
        {
            // Notifications arriving after disposal are dropped.
            if (IsDisposed)
            {
                return;
            }

            messagesChanged?.Invoke(this, e);
        }
        #endregion
    }
}
