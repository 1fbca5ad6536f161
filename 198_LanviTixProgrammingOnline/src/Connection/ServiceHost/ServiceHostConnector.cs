/*
 * Connects the program to a robot controller's online service host and keeps that link alive. A
 * heartbeat timer calls RefreshState, which tries to connect while disconnected; while connected
 * it checks availability, disconnects on loss and shortens the timer so retries come sooner.
 * Device-watcher events and operation-mode changes drive the same connect, disconnect and reattach
 * paths. Connect attaches to the robot interpreter for position updates and registers $OUT[] and
 * $Axis_Type[] with the variable watcher, whose events become OutputChanged and AxisTypeChanged.
 * RefreshIOs caches the signal lists, while input reads and axis types go straight to the
 * data-access facade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Timers;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.IO;
using LanviTix.Programming.Online.Simulation;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.Discovery;
using BelneVel.KrcOnline.SystemInfo.ViewModel;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.OnlineServicesFacade;
using BelneVel.Online;
using Polly;
using SignalType = BelneVel.KrlController.Core.Signals.SignalType;

namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    public class ServiceHostConnector : IControllerConnector, IDisposable
    {
        /// <summary>
        /// Heartbeat driving RefreshState; it is created stopped and first started by Connect or
        /// RefreshState, and Dispose sets it to null, which is why every use is null-guarded.
        /// </summary>
        internal Timer HeartBeatTimer;

        /// <summary>
        /// Heartbeat period in seconds while idle or connected.
        /// </summary>
        private const int HeartBeatIdleInterval = 20;

        /// <summary>
        /// Shorter heartbeat period in seconds, set after a lost connection so reconnect attempts
        /// come four times as often as the 20-second idle beat.
        /// </summary>
        private const int HeartBeatReconnectInterval = 5;

        private static readonly ILogger Logger = LoggerFactory.GetLogger<ServiceHostConnector>();

        private readonly IControllerRuntime controllerRuntime;

        private readonly IDataAccessFacade dataAccessFacade;

        private readonly IUserAccessFacade userAccess;

        private readonly IDeviceWatcher deviceWatcher;

        private readonly IVariableWatcher variableWatcher;

        /// <summary>
        /// Held as IEnumerable, but the BinaryInput property casts it back to List, so only List
        /// values survive a round trip.
        /// </summary>
        private IEnumerable<Signal> binaryInput;

        private List<Signal> binaryOutput;

        private OnlineConnectionState connectionState;

        private bool disposed;

        /// <summary>
        /// Last joint values from OnPositionChanged; while null, JointValues queries the runtime
        /// instead.
        /// </summary>
        private List<double> jointValues;

        private IOnlineConnectionMessage message;

        private ISimulationOperationContext operationContext;

        /// <summary>
        /// Connect gate used with Interlocked: 0 means free and 1 means a connect is running.
        /// </summary>
        private int connectInProgress;

        public ServiceHostConnector(string onlineAddress, IOnlineDevices onlineDevices, IControllerRuntime controllerRuntime, IVariableWatcher variableWatcher, IFileHandlingFacade fileHandlingFacade, IDataAccessFacade dataAccessFacade, IRuntimeMessageWindowFacade messageWindowFacade, IUserAccessFacade userAccessFacade)
        {
            // HostName is only for messages and logs, while TargetController is what device events
            // are matched against.
            HostName = onlineAddress.GetHostName();
            this.controllerRuntime = controllerRuntime ?? throw new ArgumentNullException(nameof(controllerRuntime));
            this.variableWatcher = variableWatcher ?? throw new ArgumentNullException(nameof(variableWatcher));
            this.dataAccessFacade = dataAccessFacade ?? throw new ArgumentNullException(nameof(dataAccessFacade));
            userAccess = userAccessFacade ?? throw new ArgumentNullException(nameof(userAccessFacade));
            Messages = messageWindowFacade ?? throw new ArgumentNullException(nameof(messageWindowFacade));
            // A missing IP address is reported as a null onlineAddress argument.
            TargetController = onlineAddress.GetIpAddress() ?? throw new ArgumentNullException(nameof(onlineAddress));
            if (onlineDevices != null)
            {
                deviceWatcher = onlineDevices.AllDeviceWatcher;
                if (deviceWatcher != null)
                {
                    // Lets the device watcher's online and offline reports connect or disconnect
                    // this connector without the heartbeat.
                    deviceWatcher.DevicesChangedEvent += OnDevicesChanged;
                }
            }

            this.controllerRuntime.OperationModeChanged += OnOperationModeChanged;
            // The timer is built with the 20-second idle interval but is not started here.
            HeartBeatTimer = new Timer(TimeSpan.FromSeconds(HeartBeatIdleInterval).TotalMilliseconds);
            HeartBeatTimer.Elapsed += OnHeartBeatTimerElapsed;
            FileAccess = new ServiceHostFileAccess(fileHandlingFacade);
            // Starts in the Disconnected message so listeners have text before the first connect.
            Message = new OnlineConnectionMessage(Properties.Resources.Disconnected, string.Format(Properties.Resources.DisconnectedMessage, HostName));
        }

        public event EventHandler<VariablesChangedEventArgs> AxisTypeChanged;

        public event EventHandler<OnlineConnectionMessageChangedEventArgs> MessageChanged;

        public event EventHandler<OnlineSignalEventArgs> OutputChanged;

        public event EventHandler<OnlineRobotPositionChangedEventArgs> PositionChanged;

        public event EventHandler<OnlineConnectionEventArgs> StateChanged;

        public bool CanUpdatePosition { get; private set; }

        /// <summary>
        /// After Disconnect the cached list is cleared but not nulled, so this then returns an
        /// empty sequence rather than querying the runtime.
        /// </summary>
        public IEnumerable<double> JointValues => this.jointValues ?? ToJointPosition(this.controllerRuntime.GetPosition().AxesPositions);

        public OnlineConnectionState ConnectionState
        {
            get => this.connectionState;
            private set
            {
                // StateChanged fires only on a real change, so RefreshState can reassign Connected
                // without raising events.
                if (this.connectionState != value)
                {
                    this.connectionState = value;
                    this.StateChanged?.Invoke(this, new OnlineConnectionEventArgs(this.ConnectionState, this.HostName));
                }
            }
        }

        public string InterfaceType => "ServiceHost";

        public bool? IsSimulationEnvironment => this.controllerRuntime.IsOffice();

        public IOnlineConnectionMessage Message
        {
            get => this.message;

            private set
            {
                // Unlike ConnectionState, every assignment raises MessageChanged, even when the
                // text is the same.
                this.message = value;
                this.MessageChanged?.Invoke(this, new OnlineConnectionMessageChangedEventArgs(this.Message));
            }
        }

        public IFileAccess FileAccess { get; }

        public IControllerRuntime Runtime => controllerRuntime;

        public IVariableWatcher VariableWatcher => variableWatcher;

        /// <summary>
        /// Created once on first access: a null context when the runtime is an office (simulated)
        /// controller, otherwise one tied to user access; Dispose disposes it if it is disposable.
        /// </summary>
        public ISimulationOperationContext OperationContext => this.operationContext ??= this.controllerRuntime.IsOffice() ? new NullSimulationOperationContext() : new OnlineSimulationOperationContext(userAccess);

        public IRuntimeMessageWindowFacade Messages { get; }

        public string TargetController { get; }

        public string HostName { get; set; }

        public List<Signal> BinaryInput
        {
            get => binaryInput as List<Signal>;
            set
            {
                // Equals here compares the two lists by reference, so only a different instance is
                // stored.
                if (!Equals(binaryInput, value))
                {
                    binaryInput = value;
                }
            }
        }

        public List<Signal> BinaryOutput
        {
            get => this.binaryOutput;
            set
            {
                if (!Equals(this.binaryOutput, value))
                {
                    this.binaryOutput = value;
                }
            }
        }

        public bool SignalsOutdated { get; set; }

        public bool CanConnect()
        {
            // The comparisons rely on the enum's numeric order: only states at or below
            // Disconnected can connect, and this check may block for up to 30 seconds.
            return IsServiceHostAvailable() && ConnectionState <= OnlineConnectionState.Disconnected;
        }

        public bool CanDisconnect()
        {
            return ConnectionState >= OnlineConnectionState.Connecting;
        }

        public void Connect()
        {
            // Setting Connecting first makes CanDisconnect true and makes RefreshState skip this
            // connector while the connect runs.
            ConnectionState = OnlineConnectionState.Connecting;
            // Stopping the heartbeat keeps RefreshState from running during the availability
            // check; the timer is restarted at the end whatever the outcome.
            HeartBeatTimer?.Stop();
            Message = new OnlineConnectionMessage(Properties.Resources.Connecting, string.Format(Properties.Resources.ConnectingMessage, TargetController ?? ""));
            Logger.Info(Message.LongDescription);
            if (IsServiceHostAvailable())
            {
                // A failed attach does not stop the connect: the state still becomes Connected,
                // but without position updates.
                if (TryAttachDebugger())
                {
                    CanUpdatePosition = true;
                }

                var ioIdentifier = new DataIdentifier("$OUT[]");
                var axisTypeIdentifier = new DataIdentifier("$Axis_Type[]");
                if (variableWatcher != null)
                {
                    // Unsubscribing first keeps one handler even when Connect runs again after a
                    // reconnect.
                    variableWatcher.VariablesChanged -= OnVariablesWatcherChanged;
                    variableWatcher.VariablesChanged += OnVariablesWatcherChanged;
                    variableWatcher.AddVariable(ioIdentifier);
                    variableWatcher.AddVariable(axisTypeIdentifier);
                    variableWatcher.Start();
                }

                ConnectionState = OnlineConnectionState.Connected;
                if (CanUpdatePosition)
                {
                    // When attaching failed, the Connecting message is not replaced here.
                    Message = new OnlineConnectionMessage(Properties.Resources.Connected, string.Format(Properties.Resources.ConnectedMessage, HostName));
                }

                Logger.Info(Message.LongDescription);
            }
            else
            {
                ConnectionState = OnlineConnectionState.Disconnected;
            }

            HeartBeatTimer?.Start();
        }

        public int[] GetAxisTypes()
        {
            try
            {
                if (ConnectionState == OnlineConnectionState.Connected && Runtime.IsEndpointReachable())
                {
                    // Returns the first value of the array variable when it is an int[]; any other
                    // shape, a disconnected state, an unreachable endpoint or a service fault
                    // gives null.
                    return dataAccessFacade.Read(new DataIdentifier("$Axis_Type[]")).Values.FirstOrDefault()?.Value is int[] result ? result : null;
                }
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Info("Couldn't resolve axis type", e);
            }

            return null;
        }

        public void Disconnect()
        {
            // Passing true leaves the heartbeat disabled after disconnecting, unlike device-driven
            // disconnects.
            Disconnect(true);
        }

        public void Refresh()
        {
            RefreshState();
        }

        public void WriteSignal(Signal signal)
        {
            throw new NotSupportedException("ServiceHost can not write signals, will be added in future");
        }

        public bool GetInputValue(int index)
        {
            if (ConnectionState == OnlineConnectionState.Connected && Runtime.IsEndpointReachable())
            {
                // Reads $IN[] from the controller on every call instead of using the cached
                // BinaryInput.
                var signalArray = dataAccessFacade.Read(new DataIdentifier("$IN[]")).CurrentValue.Value as bool[];
                if (signalArray == null)
                {
                    throw new SignalNotFoundException($"Signal at {index} not found");
                }

                // The index is zero-based into the array, while GetSignalMapping numbers signals
                // from 1, so index 0 is signal 1; an index past the array end throws
                // IndexOutOfRangeException.
                return signalArray[index];
            }

            return false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool GetOutputValue(int index)
        {
            // Reads the cached list filled by RefreshIOs, using the same zero-based index: index 2
            // gives the Signal numbered 3.
            return (bool)BinaryOutput.ElementAt(index).Value;
        }

        public void RefreshIOs()
        {
            // In Automatic or External Automatic mode the cached signal lists are left as they
            // are.
            if (!IsControllerInAutOrExt())
            {
                // Polly runs the mapping once and retries up to 3 more times, 500 ms apart, so at
                // most 4 attempts over about 1.5 seconds before the last exception is rethrown.
                Policy.Handle<Exception>().WaitAndRetry(3, (retryAttempt) => TimeSpan.FromMilliseconds(500)).Execute(GetSignalMappingInternal);
            }
        }

        private bool IsControllerInAutOrExt()
        {
            return this.controllerRuntime.OperationMode == KrcEnumTypes.OperationMode.Automatic
                   || this.controllerRuntime.OperationMode == KrcEnumTypes.OperationMode.ExternalAutomatic;
        }

        internal bool IsServiceHostAvailable(int timeout = 30)
        {
            // The check runs on a pool thread so it can be bounded by the timeout.
            var task = Task.Run(() => IsAvailable());
            // On timeout the background check keeps running; its result is simply ignored and the
            // host counts as unavailable.
            if (!task.Wait(TimeSpan.FromSeconds(timeout)))
            {
                Logger.Warn("Timeout checking ServiceHost availability of " + HostName);
                return false;
            }

            return task.Result;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (this.HeartBeatTimer != null)
                    {
                        this.HeartBeatTimer.Stop();
                        this.HeartBeatTimer.Elapsed -= this.OnHeartBeatTimerElapsed;
                        this.HeartBeatTimer = null;
                    }

                    if (this.deviceWatcher != null)
                    {
                        this.deviceWatcher.DevicesChangedEvent -= this.OnDevicesChanged;
                    }

                    this.controllerRuntime.OperationModeChanged -= this.OnOperationModeChanged;
                    if (this.variableWatcher != null)
                    {
                        this.variableWatcher.VariablesChanged -= this.OnVariablesWatcherChanged;
                    }

                    // The connector owns the controller runtime and disposes it, so the runtime
                    // must not be used by others afterwards.
                    this.controllerRuntime.Dispose();
                    (this.FileAccess as IDisposable)?.Dispose();
                    (this.operationContext as IDisposable)?.Dispose();
                    this.HostName = null;
                }
            }

            // The flag is set even when disposing is false, so a later Dispose(true) does no
            // cleanup.
            this.disposed = true;
        }

        private static List<double> ToCartesianListPosition(BelneVel.Contracts.RuntimeManager.CartesianPosition cartesianPosition)
        {
            // Eight values in the order A, B, C, X, Y, Z, Status, Turn; consumers rely on this
            // order, not on X, Y, Z first.
            return new List<double>()
            {
                cartesianPosition.A,
                cartesianPosition.B,
                cartesianPosition.C,
                cartesianPosition.X,
                cartesianPosition.Y,
                cartesianPosition.Z,
                cartesianPosition.Status,
                cartesianPosition.Turn
            };
        }

        private static List<double> ToJointPosition(BelneVel.Contracts.RuntimeManager.AxesValues pos)
        {
            // Twelve values: robot axes A1 to A6 followed by external axes E1 to E6.
            return new List<double>()
            {
                pos.A1,
                pos.A2,
                pos.A3,
                pos.A4,
                pos.A5,
                pos.A6,
                pos.E1,
                pos.E2,
                pos.E3,
                pos.E4,
                pos.E5,
                pos.E6
            };
        }

        private void ChangeOutputSignals(VariablesChangedEventArgs e)
        {
            var outputSignals = new List<Signal>();

            // While this flag is set, OnVariablesWatcherChanged drops incoming events so output
            // changes are not handled twice at once.
            SignalsOutdated = true;
            foreach (var changedVariable in e.ChangedVariables.Where(x => x.Identifier.FullName.Contains("OUT")))
            {
                if (changedVariable.Values.FirstOrDefault()?.Value is bool[] result)
                {
                    // If several OUT variables carry bool arrays, only the comparison for the last
                    // one is kept.
                    outputSignals = SignalHelper.CompareSignals(result, this.binaryOutput).ToList();
                }
            }

            if (outputSignals.Count > 0 && this.binaryOutput != null)
            {
                // The cached binaryOutput is not replaced here; listeners get the changed signals
                // plus a copy of the cached list.
                this.OutputChanged?.Invoke(this, new OnlineSignalEventArgs(outputSignals, this.binaryOutput.ToList()));
            }

            SignalsOutdated = false;
        }

        private void Disconnect(bool shutdown)
        {
            HeartBeatTimer?.Stop();

            Message = new OnlineConnectionMessage(Properties.Resources.Disconnecting, string.Format(Properties.Resources.DisconnectingMessage, HostName));
            Logger.Info(Message.LongDescription);
            try
            {
                // Unsubscribing before the detach stops position updates from refilling
                // jointValues after it is cleared.
                controllerRuntime.PositionChanged -= OnPositionChanged;
                TryDetachDebugger();
                jointValues?.Clear();
            }
            catch (Exception e)
            {
                Logger.Error("Error while disconnecting from " + TargetController, e);
            }
            finally
            {
                // The finally block reports Disconnected even when detaching threw, so the state
                // never stays Connecting or Connected after this call.
                Message = new OnlineConnectionMessage(Properties.Resources.Disconnected, string.Format(Properties.Resources.DisconnectedMessage, HostName));
                Logger.Info(Message.LongDescription);
                ConnectionState = OnlineConnectionState.Disconnected;
                if (HeartBeatTimer != null)
                {
                    // A device-driven disconnect (shutdown false) keeps the heartbeat running so
                    // it can reconnect; a full disconnect stops it.
                    HeartBeatTimer.Enabled = !shutdown;
                }
            }
        }

        private IEnumerable<Signal> GetSignalMapping(DataIdentifier variableName)
        {
            // The method is an iterator, so this state check runs only when the caller enumerates,
            // which GetSignalMappingInternal does at once with ToList.
            if (ConnectionState != OnlineConnectionState.Connected)
            {
                yield break;
            }

            var currentValue = dataAccessFacade.Read(variableName);

            var value = currentValue.CurrentValue;

            // Only the exact name $IN[] gives input signals; any other name is treated as binary
            // output.
            var signalType = currentValue.Identifier.ToString().Equals("$IN[]") ? SignalType.InBinary : SignalType.OutBinary;

            if (value.Value is bool[] signalValues)
            {
                for (var index = 0; index < signalValues.Length; index++)
                {
                    var signalValue = signalValues[index];
                    // Signal numbers start at 1: an array of true, false gives signal 1 true and
                    // signal 2 false.
                    yield return new Signal(index + 1, signalType, signalValue);
                }
            }
        }

        private void GetSignalMappingInternal()
        {
            BinaryOutput = GetSignalMapping(new DataIdentifier("$OUT[]")).ToList();
            // Outputs are mapped first, and a throw from either read makes Polly retry both.
            BinaryInput = GetSignalMapping(new DataIdentifier("$IN[]")).ToList();
        }

        private bool IsAvailable()
        {
            try
            {
                // When already connected, the check is an endpoint reachability test bounded to 10
                // seconds; otherwise a plain Ping.
                if (ConnectionState >= OnlineConnectionState.Connected)
                {
                    return controllerRuntime.IsEndpointReachable(TimeSpan.FromSeconds(10));
                }

                controllerRuntime.Ping();
                return true;
            }
            catch (OnlineServiceFaultException e) when (e.InnerException is EndpointNotFoundException)
            {
                Logger.Log(
                    LogLevel.Debug,
                    "OnlineServiceFaultException means that a connection to the WVSH is possible," +
                    "but due to invalid states of the controller the facade blocks connection requests!",
                    e.Message);
                // A fault wrapping EndpointNotFoundException means the host could not be reached
                // at all, so it counts as unavailable.
                return false;
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Log(
                    LogLevel.Debug,
                    "OnlineServiceFaultException means that a connection to the WVSH is possible," +
                    "but due to invalid states of the controller the facade blocks connection requests!",
                    e.Message);
                // Any other service fault shows that the host answered, so it counts as available
                // even though it rejected the request.
                return true;
            }
            catch (Exception e)
            {
                Logger.Warn("Unhandled exception in connect {0}", e.Message);
                return false;
            }
        }

        private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            if (e.Device != null)
            {
                // A device matches when either its base address or its host name equals the target
                // address.
                if (TargetController.Equals(e.Device.BaseAddress) || TargetController.Equals(e.Device.HostName))
                {
                    switch (e.ChangeType)
                    {
                        case RepositoryChangeType.Online:
                            // CanConnect is passed as a delegate so it is evaluated only after the
                            // connect gate has been taken.
                            ConnectUnlessConnecting(CanConnect);
                            break;
                        case RepositoryChangeType.Offline:
                            if (!CanDisconnect())
                            {
                                return;
                            }

                            // Passing false keeps the heartbeat enabled, so the connector
                            // reconnects once the host is available again.
                            Disconnect(false);
                            break;
                        case RepositoryChangeType.Undefined:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Connects when <paramref name="canConnect"/> allows it and no other connect is running;
        /// true when Connect was called.
        /// </summary>
        private bool ConnectUnlessConnecting(Func<bool> canConnect)
        {
            // Atomically moves the gate from 0 to 1; a concurrent caller from the heartbeat or a
            // device event sees 1 and gives up without waiting.
            if (System.Threading.Interlocked.CompareExchange(ref connectInProgress, 1, 0) != 0)
            {
                return false;
            }

            try
            {
                if (!canConnect())
                {
                    return false;
                }

                Connect();
                return true;
            }
            finally
            {
                // The gate is released in the finally block so a throwing Connect or predicate
                // does not block later connects.
                System.Threading.Interlocked.Exchange(ref connectInProgress, 0);
            }
        }

        private void OnHeartBeatTimerElapsed(object sender, ElapsedEventArgs e)
        {
            RefreshState();
        }

        private void OnOperationModeChanged(object sender, ValueChangedEventArgs<KrcEnumTypes.OperationMode> args)
        {
            // Mode changes matter only while connected, because attaching needs a live connection.
            if (ConnectionState != OnlineConnectionState.Connected)
            {
                return;
            }

            // Reattaching after a mode change reports whether position updates are possible in the
            // new mode.
            if (TryAttachDebugger())
            {
                CanUpdatePosition = true;
                Message = new OnlineConnectionMessage(Properties.Resources.Connected, string.Format(Properties.Resources.ConnectedMessage, HostName));
            }
            else
            {
                CanUpdatePosition = false;
                // An error-type message from the NoMovementInAut resources, and CanUpdatePosition
                // false, tell the user that positions will not update.
                Message = new OnlineConnectionMessage(Properties.Resources.NoMovementInAutShort, string.Format(Properties.Resources.NoMovementInAutMessage), OnlineConnectionMessageType.Error);
            }
        }

        private void OnPositionChanged(object sender, BelneVel.OnlineServicesFacade.PositionChangedEventArgs e)
        {
            // Caches the joint values so JointValues can answer without a controller call.
            jointValues = ToJointPosition(e.Position.AxesPositions);
            List<double> positions = null;
            // Cartesian values are optional; when absent, listeners get null for them.
            if (e.Position.CartesianPosition != null)
            {
                positions = ToCartesianListPosition(e.Position.CartesianPosition);
            }

            this.PositionChanged?.Invoke(this, new OnlineRobotPositionChangedEventArgs(this.jointValues, positions));
        }

        private void OnVariablesWatcherChanged(object sender, VariablesChangedEventArgs e)
        {
            if (SignalsOutdated)
            {
                return;
            }

            // Events whose first changed variable has no full name are ignored.
            if (e.ChangedVariables.FirstOrDefault()?.Identifier.FullName == null)
            {
                return;
            }

            // Names are matched by substring, so any name containing OUT or Axis_Type triggers the
            // matching handling.
            if (e.ChangedVariables.Any(x => x.Identifier.FullName.Contains("OUT")))
            {
                ChangeOutputSignals(e);
            }

            if (e.ChangedVariables.Any(x => x.Identifier.FullName.Contains("Axis_Type")))
            {
                this.AxisTypeChanged?.Invoke(this, e);
            }
        }

        private void RefreshState()
        {
            // The timer is stopped while the state check runs, so a slow check cannot overlap with
            // the next tick; the finally block restarts it.
            HeartBeatTimer?.Stop();
            try
            {
                switch (ConnectionState)
                {
                    case OnlineConnectionState.Disconnected:
                        // The predicate rechecks Disconnected inside the gate, because another
                        // thread may have connected meanwhile; a successful connect resets the
                        // period to the 20-second idle beat.
                        if (ConnectUnlessConnecting(() => ConnectionState == OnlineConnectionState.Disconnected && IsServiceHostAvailable())
                            && ConnectionState >= OnlineConnectionState.Connected)
                        {
                            HeartBeatTimer.Interval = TimeSpan.FromSeconds(HeartBeatIdleInterval).TotalMilliseconds;
                        }

                        break;
                    case OnlineConnectionState.Connected:
                        // Reassigning the same state raises no StateChanged event.
                        ConnectionState = OnlineConnectionState.Connected;
                        if (IsServiceHostAvailable())
                        {
                            break;
                        }

                        // This disconnect disables the timer, but the finally block starts it
                        // again, so the heartbeat keeps running at the 5-second retry period.
                        Disconnect();
                        HeartBeatTimer.Interval = TimeSpan.FromSeconds(HeartBeatReconnectInterval).TotalMilliseconds;

                        break;
                    default:
                        // Any connection state other than Disconnected, Connected or Connecting
                        // throws here.
                        throw new ArgumentOutOfRangeException();
                    case OnlineConnectionState.Connecting:
                        // A connect already in progress is left alone until the next tick.
                        break;
                }
            }
            finally
            {
                HeartBeatTimer?.Start();
            }
        }

        private bool TryAttachDebugger()
        {
            try
            {
                this.controllerRuntime.Attach(BelneVel.Contracts.RuntimeManager.InterpreterType.RoboterInterpreter, false);
                // Removing before adding keeps exactly one position handler across repeated
                // attaches.
                this.controllerRuntime.PositionChanged -= OnPositionChanged;
                this.controllerRuntime.PositionChanged += OnPositionChanged;
            }
            catch (Exception)
            {
                // Any attach failure, such as in a mode that forbids it, is reported as false
                // instead of thrown.
                return false;
            }

            CanUpdatePosition = true;
            return true;
        }

        private void TryDetachDebugger()
        {
            try
            {
                this.controllerRuntime.PositionChanged -= OnPositionChanged;
                // Detach runs on a pool thread so disconnecting is not blocked by it; exceptions
                // thrown inside that task are not caught by the catch below.
                Task.Run(() => { controllerRuntime.Detach(BelneVel.Contracts.RuntimeManager.InterpreterType.RoboterInterpreter); });
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
