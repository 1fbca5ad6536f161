using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.RuntimeManager;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.OnlineServicesFacade.Implementation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Facade for controlling device automation.
    /// </summary>
    public class RuntimeManagerFacade : DuplexFacadeBase<IRuntimeManagerService, IRuntimeManagerServiceCallback>,
                                        IRuntimeManagerFacade
    {
        /// <summary>
        /// Endpoint name of this service.
        /// </summary>
        private const string RuntimeManagerEndPointName = @"RuntimeManager";

        /// <summary>
        /// Dictionary with stored interpreter information.
        /// </summary>
        private readonly IDictionary<InterpreterType, RuntimeInterpreter> loadedInterpreters;
        /// <summary>
        ///  Flag if start debugging should be send.
        /// </summary>
        private readonly bool sendStartDebugging;

        /// <summary>
        /// timer for checking if controlled device is available
        /// </summary>
        private Timer checkTimer;

        /// <summary>
        /// Error if connection couldn't be established or lost.
        /// </summary>
        private EventHandler<ConnectionErrorEventArgs> connectionErrorOccurred;

        /// <summary>
        /// indicates wether debugging is started or not.
        /// </summary>
        private bool debuggingStarted;

        /// <summary>
        /// Cached value of IsOffice()
        /// </summary>
        private bool? isOffice;

        /// <summary>
        /// Indication if the facade is already subscribed to <see cref="PositionChanged"/> events.
        /// </summary>
        private bool isSubscribedForPositionChanges;
        /// <summary>
        /// Indicates if the facade is already subscribed for program changes.
        /// </summary>
        private bool isSubscribedForProgramChanges;

        /// <summary>
        /// Core position of the robot changed event.
        /// </summary>
        private EventHandler<PositionChangedEventArgs> positionChanged;
        /// <summary>
        /// Raised if the program pointer changed.
        /// </summary>
        private EventHandler<ProgramChangedEventArgs> programChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeManagerFacade"/> class.
        /// </summary>
        /// <param name="deviceInfo">The device the request should be send to.</param>
        /// <param name="credentialProvider">The credential provider to use for the connection.</param>
        public RuntimeManagerFacade(DeviceInfo deviceInfo, ICredentialProvider credentialProvider)
            : this(deviceInfo, credentialProvider, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeManagerFacade"/> class.
        /// </summary>
        /// <param name="deviceInfo">The device the request should be send to.</param>
        /// <param name="credentialProvider">The credential provider to use for the connection.</param>
        /// <param name="sendStartDebugging">if set to <c>true</c> [send start debugging].</param>
        public RuntimeManagerFacade(DeviceInfo deviceInfo, ICredentialProvider credentialProvider, bool sendStartDebugging)
            : base(deviceInfo, credentialProvider)
        {
            this.sendStartDebugging = sendStartDebugging;
            loadedInterpreters = new Dictionary<InterpreterType, RuntimeInterpreter>(10);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeManagerFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The IP address the request should be send to.</param>
        /// <param name="credentialProvider">The credential provider to use for the connection.</param>
        public RuntimeManagerFacade(string targetAddress, ICredentialProvider credentialProvider)
            : this(new DeviceInfo { BaseAddress = targetAddress }, credentialProvider, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeManagerFacade"/> class.
        /// </summary>
        /// <param name="sendStartDebugging">if set to <c>true</c> [send start debugging].</param>
        [Obsolete]
        public RuntimeManagerFacade(bool sendStartDebugging)
        {
            this.sendStartDebugging = sendStartDebugging;
            loadedInterpreters = new Dictionary<InterpreterType, RuntimeInterpreter>(10);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeManagerFacade"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        public RuntimeManagerFacade(DeviceInfo target)
            : this(target, null, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeManagerFacade"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="sendStartDebugging">if set to <c>true</c> [send start debugging].</param>
        public RuntimeManagerFacade(DeviceInfo target, bool sendStartDebugging)
            : this(target, null, sendStartDebugging)
        {
        }

        /// <summary>
        /// Raised if the current program pointer changed.
        /// </summary>
        public event EventHandler<ProgramChangedEventArgs> ProgramChanged
        {
            add
            {
                // Order matters: the session must exist before the service subscription, and the
                // subscription is requested before the handler is added, so
                // EnsureSubscribedForProgramChanges still sees programChanged as null for the
                // first handler.
                EnsureDebuggingStarted();
                EnsureSubscribedForProgramChanges();

                programChanged += value;
            }

            remove
            {
                programChanged -= value;

                // After disposal the channel is gone, so only the local handler is removed and no
                // unsubscribe request is sent.
                if (IsDisposed)
                {
                    return;
                }

                UnsubscribedForProgramChanges();
            }
        }

        /// <summary>
        /// Occurs if the position changed.
        /// </summary>
        public event EventHandler<PositionChangedEventArgs> PositionChanged
        {
            add
            {
                // As for ProgramChanged: the subscription is checked before the handler is stored
                // so the first handler triggers the service request.
                EnsureDebuggingStarted();
                EnsureSubscribedForPositionChanges();

                positionChanged += value;
            }

            remove
            {
                positionChanged -= value;

                // A disposed facade sends no unsubscribe request.
                if (IsDisposed)
                {
                    return;
                }

                UnsubscribedForPositionChanges();
            }
        }

        /// <summary>
        /// Occurs if connection to device is lost.
        /// </summary>
        public event EventHandler<ConnectionErrorEventArgs> ConnectionErrorOccurred
        {
            add
            {
                // Adding a handler starts debugging and the connection timer, which is what raises
                // this event; nothing here subscribes on the service.
                EnsureDebuggingStarted();

                connectionErrorOccurred += value;
            }

            remove
            {
                connectionErrorOccurred -= value;
            }
        }

        /// <summary>
        /// Determines whether [is endpoint reachable].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is endpoint reachable]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEndpointReachable()
        {
            return IsEndpointReachable(TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Determines whether [is endpoint reachable] [the specified timeout].
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns>
        ///   <c>true</c> if [is endpoint reachable] [the specified timeout]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEndpointReachable(TimeSpan timeout)
        {
            // A separate CallbackInstance with no facade is passed; it is only needed to build the
            // duplex channel for the check, and its callbacks would fail on the null facade if
            // they were ever called.
            return CheckForEndpoint.IsEndpointReachable<IRuntimeManagerService>(Target.BaseAddress,
                RuntimeManagerEndPointName,
                new CallbackInstance(null), timeout);
        }

        /// <summary>
        /// Gets all not released interpreters.
        /// </summary>
        /// <returns>All not released interpreters.</returns>
        public IList<RuntimeInterpreter> GetAllInterpreters()
        {
            // InterpreterType.All is left out so every concrete interpreter is requested
            // individually.
            var allInterpreters =
                Enum.GetValues(typeof(InterpreterType)).Cast<InterpreterType>()
                    .Where(i => i != InterpreterType.All)
                    .ToList();

            var result = new List<RuntimeInterpreter>(allInterpreters.Count);

            IList<ProgramInformation> allProgramInformation =
                ExecuteRequest(service => service.GetInformation(allInterpreters), "GetInformation");

            // Null entries in the reply are skipped; each other entry updates or creates the
            // cached RuntimeInterpreter for its type.
            foreach (ProgramInformation interpreterInfo in allProgramInformation)
            {
                if (interpreterInfo != null)
                {
                    result.Add(Update(interpreterInfo));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a specific interpreter.
        /// </summary>
        /// <param name="interpreterType">The interpreter's type.</param>
        /// <returns>The interpreter or <c>null</c> if the interpreter is currently not in use.</returns>
        public RuntimeInterpreter GetInterpreter(InterpreterType interpreterType)
        {
            // Only the entry whose Interpreter matches is taken; if the reply has none, null is
            // returned and nothing is cached.
            var interpreterInfo = ExecuteRequest(service => service.GetInformation(new[] { interpreterType })
                                                    .FirstOrDefault(i => i.Interpreter == interpreterType), "GetInformation");

            if (interpreterInfo != null)
            {
                return Update(interpreterInfo);
            }

            return null;
        }

        /// <summary>
        /// Selects the specified program.
        /// </summary>
        /// <param name="module">name of the program or module</param>
        /// <param name="parameter">may be empty. In this case a default parameter is choosen.</param>
        /// <param name="forceSelect">
        /// if <c>true</c> it doesn't respect that the program was already selected. Choose <c>true</c> only if
        /// you have to do something before you select the program.
        /// </param>
        public void Select(string module, string parameter, bool forceSelect)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.Select(module, parameter, forceSelect), "Select");
        }

        /// <summary>
        /// Runs the specified program.
        /// </summary>
        /// <param name="module">name of the program or module</param>
        /// <param name="parameter">may be empty. In this case a default parameter is chosen.</param>
        /// <param name="forceRun">
        /// if <c>true</c> it doesn't respect that the program was already selected. Choose <c>true</c> only if you
        /// have to do something before you select the program.
        /// </param>
        public void Run(string module, string parameter, bool forceRun)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.Run(module, parameter, forceRun), "Run");
        }

        /// <summary>
        /// Gets information about program parameter
        /// </summary>
        /// <param name="interpreterType">The interpreter.</param>
        /// <returns>List of all possible program parameter.</returns>
        public IList<string> GetLinkList(InterpreterType interpreterType)
        {
            // A null reply is turned into an empty list so callers can iterate without a null
            // check.
            return ExecuteRequest(service => service.GetLinkList(interpreterType), "GetLinkList") ?? new List<string>(0);
        }

        /// <summary>
        /// Gets the information about errors that occurred during the program selection process.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>List of all errors.</returns>
        public IList<ErrorInformation> GetErrors(string module)
        {
            return ExecuteRequest(service => service.GetErrors(module), "GetErrors") ??
                new List<ErrorInformation>(0);
        }

        /// <summary>
        /// Gets the modules with errors.
        /// </summary>
        /// <returns>List of modules with error information</returns>
        public IList<string> GetModulesWithErrors()
        {
            return ExecuteRequest(service => service.GetModulesWithErrors(), "GetModulesWithErrors") ??
                new List<string>(0);
        }

        /// <summary>
        /// Gets the position information.
        /// </summary>
        /// <returns>current position information.</returns>
        public PositionInformation GetPosition()
        {
            return ExecuteRequest(service => service.GetPositionInformation(), "GetPositionInformation");
        }

        /// <summary>
        /// Attaches to the specified interpreter and subscribes for changes.
        /// </summary>
        /// <param name="interpreter">The interpreter to subscribe for changes.</param>
        /// <param name="includeProgramPointerUpdates">
        /// if set to <see langword="false"/> no program pointer update will be send.
        /// </param>
        public void Attach(InterpreterType interpreter, bool includeProgramPointerUpdates)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.SubscribeForChanges(new List<InterpreterType> { interpreter }, includeProgramPointerUpdates),
                "SubscribeForChanges");
        }

        /// <summary>
        /// Unsubscribe for changes and detaches the specified interpreter.
        /// </summary>
        /// <param name="interpreter">The interpreter.</param>
        public void Detach(InterpreterType interpreter)
        {
            // Detaching after disposal does nothing rather than using a closed channel.
            if (IsDisposed)
            {
                return;
            }

            ExecuteRequest(service => service.UnsubscribeForChanges(new List<InterpreterType> { interpreter }), "UnsubscribeForChanges");
        }

        /// <summary>
        /// Attaches to the specified interpreter and subscribes for changes.
        /// </summary>
        /// <param name="interpreters">List of interpreters to subscribe for changes.</param>
        /// <param name="includeProgramPointerUpdates">
        /// <c>false</c> -> no program pointer update will be send.
        /// <c>true</c> -> program pointer update will be send.
        /// </param>
        public void Attach(IList<InterpreterType> interpreters, bool includeProgramPointerUpdates)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.SubscribeForChanges(interpreters, includeProgramPointerUpdates), "SubscribeForChanges");
        }

        /// <summary>
        /// Unsubscribe for changes and detaches the specified interpreter.
        /// </summary>
        /// <param name="interpreters">The interpreters.</param>
        public void Detach(IList<InterpreterType> interpreters)
        {
            if (IsDisposed)
            {
                return;
            }

            ExecuteRequest(service => service.UnsubscribeForChanges(interpreters), "UnsubscribeForChanges");
        }

        /// <summary>
        /// Checks whether debugging is allowed on the target.
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">Current user is not the same user.</exception>
        public void CheckDebuggingAllowed()
        {
            ExecuteRequest(service => service.CheckDebuggingAllowed(), "CheckDebuggingAllowed");
        }

        /// <summary>
        /// Determines whether the target is office variant
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the target is office variant; otherwise, <c>false</c>.
        /// </returns>
        public bool IsOffice()
        {
            // The answer is requested from the controller at most once per facade and then cached;
            // a failing request leaves the cache empty so the next call asks again.
            if (isOffice.HasValue)
            {
                return isOffice.Value;
            }

            isOffice = ExecuteRequest(service => service.IsOffice(), "IsOffice");

            return isOffice.Value;
        }

        /// <summary>
        /// Cancel fetching a possible timeout error.
        /// </summary>
        public void Ping()
        {
            ExecuteRequest(service => service.Ping(), "Ping");
        }

        /// <summary>
        /// Deselects the specified interpreter type.
        /// </summary>
        /// <param name="interpreterType">The interpreter which should not be used anymore.</param>
        internal void Deselect(InterpreterType interpreterType)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.CancelInterpreter(interpreterType), "CancelInterpreter");
        }

        /// <summary>
        /// Gets the currently used interpreter information.
        /// </summary>
        /// <param name="interpreters">
        /// The allowed interpreter types for which the information should be obtained.
        /// If an empty list is given information about all possible interpreters is returned.
        /// </param>
        /// <returns>List of information</returns>
        internal IList<ProgramInformation> GetInformation(IList<InterpreterType> interpreters)
        {
            return ExecuteRequest(service => service.GetInformation(interpreters), "GetInformation");
        }

        /// <summary>
        /// Resets the specified interpreter.
        /// </summary>
        /// <param name="interpreterType">The interpreter on which reset should be executed.</param>
        internal void Reset(InterpreterType interpreterType)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.ResetInterpreter(interpreterType), "ResetInterpreter");
        }

        /// <summary>
        /// Set the interpreter pointer at the specified line number.
        /// </summary>
        /// <param name="interpreterType">The interpreter.</param>
        /// <param name="lineNumber">The line number.</param>
        internal void SetLine(InterpreterType interpreterType, int lineNumber)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.SetLine(interpreterType, lineNumber), "SetLine");
        }

        /// <summary>
        /// Sets the program mode.
        /// </summary>
        /// <param name="interpreterType">The interpreter.</param>
        /// <param name="programMode">The program mode.</param>
        internal void SetProgramMode(InterpreterType interpreterType, ProModes programMode)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.SetProgramMode(interpreterType, programMode), "SetProgramMode");
        }

        /// <summary>
        /// Starts the specified interpreter.
        /// </summary>
        /// <param name="interpreterType">The interpreter on which start should be executed.</param>
        /// <exception cref="FaultException">Interpreter cannot be stopped.</exception>
        internal void Start(InterpreterType interpreterType)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.StartInterpreter(interpreterType), "StartInterpreter");
        }

        /// <summary>
        /// Stops the specified interpreter.
        /// </summary>
        /// <param name="interpreterType">The interpreter which should be stopped.</param>
        /// <exception cref="FaultException">Interpreter cannot be stopped.</exception>
        internal void Stop(InterpreterType interpreterType)
        {
            EnsureDebuggingStarted();

            ExecuteRequest(service => service.StopInterpreter(interpreterType), "StopInterpreter");
        }

        /// <summary>
        /// Disposes the connections.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> -> called from <see cref="IDisposable.Dispose()"/>
        /// <c>false</c> -> called from destructor.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The timer is halted before it is released so that no further callback is queued; a
            // check already running on a pool thread may still finish.
            if (checkTimer != null)
            {
                // Both arguments Infinite disarm the timer without releasing it.
                checkTimer.Change(Timeout.Infinite, Timeout.Infinite);
                checkTimer.Dispose();
                checkTimer = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the name of the end point.
        /// </summary>
        /// <returns>name of the endpoint.</returns>
        protected override string GetEndPointName()
        {
            return RuntimeManagerEndPointName;
        }

        /// <summary>
        /// Gets the callback instance.
        /// </summary>
        /// <returns>the callback instance.</returns>
        protected override IRuntimeManagerServiceCallback GetCallbackInstance()
        {
            return new CallbackInstance(this);
        }

        /// <summary>
        /// Gets the proxy settings.
        /// </summary>
        /// <returns>the proxy settings.</returns>
        protected override ProxySettings GetProxySettings()
        {
            var result = base.GetProxySettings();

            // Both timeouts are shortened to 10 seconds so that a lost controller makes requests,
            // including the connection check, fail within that time.
            result.ReceiveTimeout = result.SendTimeout = TimeSpan.FromSeconds(10);

            return result;
        }

        /// <summary>
        /// Raises the connection error occurred event.
        /// </summary>
        /// <param name="e">The event argument.</param>
        protected virtual void RaiseConnectionErrorOccurred(ConnectionErrorEventArgs e)
        {
            // The delegate is copied to a local so that a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            var handler = connectionErrorOccurred;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Raises the position changed event.
        /// </summary>
        /// <param name="e">The event argument.</param>
        protected virtual void RaisePositionChanged(PositionChangedEventArgs e)
        {
            var handler = positionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        
        /// <summary>
        /// Raises the program changed event.
        /// </summary>
        /// <param name="e">The event argument.</param>
        protected virtual void RaiseProgramChanged(ProgramChangedEventArgs e)
        {
            var handler = programChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        
        /// <summary>
        /// Ensures that connection is working otherwise the selected device isn't reachable anymore an error is raised.
        /// </summary>
        private void EnsureDebuggingStarted()
        {
            // Every command and every subscription passes through here, so StartDebugging is sent
            // at most once per facade and only when something is first used, not at construction.
            if (debuggingStarted)
            {
                return;
            }

            // When sendStartDebugging is false, no session is announced, but the connection check
            // still runs; it then uses Ping instead of CheckDebuggingAllowed.
            if (sendStartDebugging)
            {
                ExecuteRequest(service => service.StartDebugging(UserAccessFacade.GetFormattedUserName(), Environment.MachineName), "StartDebugging");
            }

            // The check runs once, 2000 ms after the first call that needs debugging; period
            // Timeout.Infinite means it never repeats by itself. ExecuteConnectionCheck re-arms it
            // after each successful check, so two checks never overlap.
            checkTimer = new Timer(ExecuteConnectionCheck, null, 2000, Timeout.Infinite);

            // Set only after StartDebugging returned; if that request throws, the flag stays false
            // and the next call tries again, and no timer is created.
            debuggingStarted = true;
        }

        /// <summary>
        /// Ensures the subscribed for position changes.
        /// </summary>
        private void EnsureSubscribedForPositionChanges()
        {
            // The request is skipped only when the flag is set and at least one handler exists.
            // The first handler after all were removed subscribes on the service again, even if
            // the earlier unsubscribe was skipped.
            if (isSubscribedForPositionChanges && positionChanged != null)
            {
                return;
            }

            // The flag is set before the request, so it stays true even if
            // SubscribeForPositionChanges throws.
            isSubscribedForPositionChanges = true;

            ExecuteRequest(service => service.SubscribeForPositionChanges(), "SubscribeForPositionChanges");
        }
        
        /// <summary>
        /// Ensures the subscribed for program changes.
        /// </summary>
        private void EnsureSubscribedForProgramChanges()
        {
            // Same rule as for position changes: resubscribe whenever no handler is attached yet.
            if (isSubscribedForProgramChanges && programChanged != null)
            {
                return;
            }

            // Set before the request; a failing SubscribeForProgramChanges still leaves the flag
            // true.
            isSubscribedForProgramChanges = true;

            ExecuteRequest(service => service.SubscribeForProgramChanges(), "SubscribeForProgramChanges");
        }

        /// <summary>
        /// This method is called from a timer thread.
        /// </summary>
        /// <param name="state"><see cref="Timer"/> state object</param>
        private void ExecuteConnectionCheck(object state)
        {
            try
            {
                // The timer is halted first so that a slow request, up to the 10 second send and
                // receive timeouts, cannot let another check begin before this one ends.
                StopCheckTimer();

                if (sendStartDebugging)
                {
                    ExecuteRequest(service => service.CheckDebuggingAllowed(), "CheckDebuggingAllowed");
                }
                else
                {
                    ExecuteRequest(service => service.Ping(), "Ping");
                }

                //// Restart timer
                StartCheckTimer();
            }
            catch (FaultException<MessageInfo> ex)
            {
                Dispose();

                RaiseConnectionErrorOccurred(new ConnectionErrorEventArgs(ExceptionHandler.Handle(ex, Target)));
            }
            catch (Exception ex)
            {
                var error = new OnlineServiceFaultException(
                    ExceptionHandler.CreateErrorInfo(ExceptionSource.Transport, ErrorCode.ControllerNotReachable,
                                Target, new[] { Target.BaseAddress }), ex);

                // Dispose stops and releases checkTimer, so no further check will run after a lost
                // connection.
                Dispose();

                RaiseConnectionErrorOccurred(new ConnectionErrorEventArgs(error));
            }
        }

        /// <summary>
        /// Starts the check timer.
        /// </summary>
        private void StartCheckTimer()
        {
            checkTimer.Change(2000, Timeout.Infinite);
        }

        /// <summary>
        /// Stops the check timer.
        /// </summary>
        private void StopCheckTimer()
        {
            checkTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Unsubscribed for position changes.
        /// </summary>
        private void UnsubscribedForPositionChanges()
        {
            var handler = positionChanged;
            // The service is told to stop only when this facade had subscribed and the last
            // handler has just been removed; other handlers keep the subscription alive.
            if (isSubscribedForPositionChanges == false || handler != null)
            {
                return;
            }

            isSubscribedForPositionChanges = false;

            ExecuteRequest(service => service.UnsubscribeForPositionChanges(), "UnsubscribeForPositionChanges");
        }
        
        /// <summary>
        /// Unsubscribed for program changes.
        /// </summary>
        private void UnsubscribedForProgramChanges()
        {
            var handler = programChanged;
            // Unsubscribes only after the final handler is gone and a subscription exists.
            if (isSubscribedForProgramChanges == false || handler != null)
            {
                return;
            }

            isSubscribedForProgramChanges = false;

            ExecuteRequest(service => service.UnsubscribeForProgramChanges(), "UnsubscribeForProgramChanges");
        }

        /// <summary>
        /// Updates the specified interpreter information.
        /// </summary>
        /// <param name="interpreterInfo">The interpreter information.</param>
        /// <returns>The updated interpreter.</returns>
        private RuntimeInterpreter Update(ProgramInformation interpreterInfo)
        {
            RuntimeInterpreter currentInterpreter;

            lock (loadedInterpreters)
            {
                // One RuntimeInterpreter object is kept per interpreter type and updated in place, so
                // references handed out earlier stay current with later information and pointer
                // events.
                if (loadedInterpreters.TryGetValue(interpreterInfo.Interpreter, out currentInterpreter))
                {
                    currentInterpreter.Update(interpreterInfo);
                    return currentInterpreter;
                }

                // The first information for a type creates the object and stores it; the dictionary
                // never shrinks.
                currentInterpreter = new RuntimeInterpreter(this, interpreterInfo);
                loadedInterpreters[interpreterInfo.Interpreter] = currentInterpreter;

                return currentInterpreter;
            }
        }

        /// <summary>
        /// Class for handling callbacks.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false)]
        private class CallbackInstance : IRuntimeManagerServiceCallback
        {
            /// <summary>
            /// The instance of the facade.
            /// </summary>
            private readonly RuntimeManagerFacade facade;

            /// <summary>
            /// Initializes a new instance of the <see cref="CallbackInstance"/> class.
            /// </summary>
            /// <param name="facade">The facade.</param>
            public CallbackInstance(RuntimeManagerFacade facade)
            {
                this.facade = facade;
            }

            /// <summary>
            /// Called if the current instruction pointer changed.
            /// </summary>
            /// <param name="programInformation">The changed program information.</param>
            public void OnInstructionPointerEvent(ProgramInformation programInformation)
            {
                // Each callback is handed to the thread pool so the WCF callback returns at once;
                // the work then runs outside the channel thread and in no guaranteed order.
                ThreadPool.QueueUserWorkItem(o => facade.Update((ProgramInformation)o),
                    programInformation);
            }

            /// <summary>
            /// Called if the program pointer changed.
            /// </summary>
            /// <param name="path">The path to the new module.</param>
            public void OnProgramChanged(string path)
            {
                // The event is raised on a pool thread, so handlers may run concurrently with each
                // other and with calls on this facade.
                ThreadPool.QueueUserWorkItem(o => facade.RaiseProgramChanged(new ProgramChangedEventArgs((string)o)),
                    path);
            }

            /// <summary>
            /// Called if the position changed.
            /// </summary>
            /// <param name="positionInformation">The position information.</param>
            public void OnPositionChanged(PositionInformation positionInformation)
            {
                // Position events are queued the same way; handlers must not assume a particular
                // thread.
                ThreadPool.QueueUserWorkItem(o => facade.RaisePositionChanged(new PositionChangedEventArgs((PositionInformation)o)),
                                             positionInformation);
            }
        }
    }
}
