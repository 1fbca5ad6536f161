/*
 * Connects to a simulated robot controller through a manager and instance obtained from the rrs2
 * wrapper for one target name, and publishes the connection state, a user-facing message, joint
 * positions and output changes through events. Connect creates or reuses an instance called
 * "myInstance", subscribes to its events and connects it. The instance's Connected and Booted
 * callbacks then mark the connection Connected, read the first joint positions and start a
 * heartbeat timer. On each tick the timer checks whether a manager can still be obtained, then
 * reconnects or disconnects and switches its interval between 5 and 2 seconds. Device watcher
 * online and offline events for a matching host also trigger Connect and Disconnect. File,
 * runtime, variable, runtime-message and I/O access throw NotSupportedException.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.OnlineServicesFacade;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Online;
using BelneVel.KrlController.Core.Signals;
using BelneVel.Online;
using BelneVel.AtomsServices;
using Syritia.Components;
using BelneVel.KrlController;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.Connection.ServiceHost;
using LanviTix.Programming.Online.Properties;
using TelveVo.Rrs2;
using Action = System.Action;
using Timer = System.Timers.Timer;
using SignalType = BelneVel.KrlController.Core.Signals.SignalType;

namespace LanviTix.Programming.Online.Connection.VRC
{
    /// <inheritdoc />
    public class VrcConnector : IControllerConnector
    {
        /// <summary>
        /// Dispose sets this to null, so the connection helpers and the booted handler use
        /// null-conditional access.
        /// </summary>
        internal  Timer HeartBeatTimer;
        private readonly IDeviceWatcher deviceWatcher;
        /// <summary>
        /// Interval in milliseconds (5000) used after a successful reconnect from the heartbeat.
        /// </summary>
        private readonly double heartBeatIdleInterval = TimeSpan.FromSeconds(5).TotalMilliseconds;
        /// <summary>
        /// Shorter interval (2000 ms) used after the heartbeat finds the controller gone, so it
        /// tries to reconnect sooner.
        /// </summary>
        private readonly double heartBeatReconnectInterval = TimeSpan.FromSeconds(2).TotalMilliseconds;
        /// <summary>
        /// Each GetInstance call and each heartbeat liveness check asks this wrapper for a new
        /// manager.
        /// </summary>
        private readonly IRrs2Wrapper rrs2;
        private OnlineConnectionState connectionState;
        private bool disposed;
        /// <summary>
        /// The live instance; DisconnectInternal sets it to null, and ConnectInternal replaces it.
        /// </summary>
        private IVrcInstanceWrapper instance;
        private IOnlineConnectionMessage message;
        /// <summary>
        /// Created here, then disposed and replaced on every GetInstance call; Dispose releases it
        /// only when the state is beyond Disconnected.
        /// </summary>
        private IVrcManagerWrapper vrcManagerWrapper;

        /// <summary>
        /// The target name also becomes the initial host name. If componentFramework or its device
        /// service is null, no watcher is hooked, so device online events never start a connection.
        /// </summary>
        internal VrcConnector(string targetController, ISyritiaComponentFramework componentFramework,
            IRrs2Wrapper rrs2)
        {
            HostName = targetController;

            this.rrs2 = rrs2 ?? throw new ArgumentNullException(nameof(rrs2));

            TargetController = targetController;
            vrcManagerWrapper = rrs2.GetManager(TargetController);

            IOnlineDevices onlineDevices = componentFramework?.GetService<IOnlineDevices>();

            if (onlineDevices != null)
            {
                deviceWatcher = onlineDevices.AllDeviceWatcher;

                if (deviceWatcher != null)
                {
                    deviceWatcher.DevicesChangedEvent += OnDevicesChanged;
                }
            }

            // The timer is created stopped; it first starts from a successful connect callback or
            // from a failed Connect.
            HeartBeatTimer = new Timer(heartBeatIdleInterval);
            HeartBeatTimer.Elapsed += OnHeartBeatTimerElapsed;
            var disconnectedMessage = string.Format(Resources.DisconnectedMessage, HostName);
            Message = new OnlineConnectionMessage(Resources.Disconnected, disconnectedMessage,
                OnlineConnectionMessageType.Info);
        }

        /// <inheritdoc />
        public event EventHandler<OnlineConnectionMessageChangedEventArgs> MessageChanged;

        public event EventHandler<OnlineSignalEventArgs> OutputChanged;

        public event EventHandler<VariablesChangedEventArgs> AxisTypeChanged;

        public event EventHandler<OnlineRobotPositionChangedEventArgs> PositionChanged;

        /// <inheritdoc />
        public event EventHandler<OnlineConnectionEventArgs> StateChanged;

        /// <inheritdoc />
        public IEnumerable<double> JointValues { get; private set; }

        /// <inheritdoc />
        public string InterfaceType => "VRC Interface";

        /// <inheritdoc />
        public bool? IsSimulationEnvironment => true;

        /// <inheritdoc />
        public IOnlineConnectionMessage Message
        {
            get => message;
            private set
            {
                // The interface operands give reference equality, so assigning a newly built
                // message always raises MessageChanged.
                if (message == value)
                {
                    return;
                }

                message = value;
                MessageChanged?.Invoke(this, new OnlineConnectionMessageChangedEventArgs(Message));
            }
        }

        /// <inheritdoc />
        public IFileAccess FileAccess => throw new NotSupportedException("Accessing files using the VRC interface is not supported.");

        /// <inheritdoc />
        public IControllerRuntime Runtime => throw new NotSupportedException("Accessing runtime information using the VRC interface is not supported.");

        /// <inheritdoc />
        public IVariableWatcher VariableWatcher => throw new NotSupportedException("Accessing variables using the VRC interface is not supported.");

        /// <inheritdoc />
        public ISimulationOperationContext OperationContext => new NullSimulationOperationContext();
        public IRuntimeMessageWindowFacade Messages => throw new NotSupportedException("Access runtime messages using the VRC interface is not supported.");

        /// <inheritdoc />
        public string TargetController { get; }

        /// <inheritdoc />
        public string HostName { get; set; }

        /// <inheritdoc />
        public  List<Signal> BinaryInput => throw new NotSupportedException("Accessing I/Os using the VRC interface is not supported.");
        /// <inheritdoc />
        public List<Signal> BinaryOutput => throw new NotSupportedException("Accessing I/Os using the VRC interface is not supported.");

        /// <inheritdoc />
        public bool SignalsOutdated { get; set; }

        /// <inheritdoc />
        public bool CanUpdatePosition => true;

        /// <inheritdoc />
        public bool CanConnect()
        {
            // Relies on the declared order of OnlineConnectionState: any value up to Disconnected
            // allows a new connect.
            return ConnectionState <= OnlineConnectionState.Disconnected;
        }

        /// <inheritdoc />
        public bool CanDisconnect()
        {
            // Any value from Connecting upward allows a disconnect, so a connect still in progress
            // can also be cancelled.
            return ConnectionState >= OnlineConnectionState.Connecting;
        }

        /// <inheritdoc />
        public void Connect()
        {
            // Setting Connecting first makes CanConnect false, so a device-online event during the
            // attempt does not start a second one.
            ConnectionState = OnlineConnectionState.Connecting;
            // On success the state stays Connecting until OnConnected or OnBooted sets Connected
            // and restarts the heartbeat.
            HeartBeatTimer.Stop();
            var connectingMessage = string.Format(Resources.ConnectingMessage, HostName);
            Message = new OnlineConnectionMessage(Resources.Connecting, connectingMessage,
                OnlineConnectionMessageType.Info);

            try
            {
                ConnectInternal();

                // An instance still Undefined after connecting is fully torn down and connected
                // once more; a second Undefined result is not retried.
                if (instance.State == InstanceState.Undefined)
                {
                    instance.Disconnect();
                    DisconnectInternal();
                    ConnectInternal();
                }
            }
            catch (InvalidOperationException)
            {
                // This branch also catches the InvalidOperationException that First throws in
                // GetInstance when no software version exists. It passes Connect to the message as
                // its action but leaves the heartbeat stopped.
                DisconnectInternal();
                var failedMessage = string.Format(Resources.NetworkFailedMessage, HostName);
                Message = new OnlineConnectionMessage(Resources.NetworkFailedMessage, failedMessage,
                    OnlineConnectionMessageType.Error,  Connect);

                ConnectionState = OnlineConnectionState.Disconnected;
            }
            catch (Exception)
            {
                // Unlike the branch above, this one restarts the heartbeat, so RefreshState keeps
                // trying while a manager can be obtained.
                DisconnectInternal();
                var connectingFailMessage = string.Format(Resources.ConnectionFailMessage, HostName);
                Message = new OnlineConnectionMessage(Resources.ConnectionFailed, connectingFailMessage,
                    OnlineConnectionMessageType.Error, Connect);
                ConnectionState = OnlineConnectionState.Disconnected;
                HeartBeatTimer.Start();
            }
        }

        /// <inheritdoc />
        public void Disconnect()
        {
            // The finally block sets the Disconnected message and state even if DisconnectInternal
            // throws; the exception still propagates.
            HeartBeatTimer.Stop();

            try
            {
                var disconnecting = string.Format(Resources.DisconnectingMessage, HostName);
                Message = new OnlineConnectionMessage(Resources.Disconnecting, disconnecting,
                    OnlineConnectionMessageType.Info);
                DisconnectInternal();
            }
            finally
            {
                var disconnectedMessage = string.Format(Resources.DisconnectedMessage, HostName);
                Message = new OnlineConnectionMessage(Resources.Disconnected, disconnectedMessage,
                    OnlineConnectionMessageType.Info);
                ConnectionState = OnlineConnectionState.Disconnected;
            }
        }

        /// <inheritdoc />
        public void Refresh()
        {
            // Runs the same liveness check as a heartbeat tick.
            RefreshState();
        }

        /// <inheritdoc />
        public int[] GetAxisTypes()
        {
            throw new NotSupportedException("Vrc can't recognize AxisType yet, only ServiceHost can");
        }

        /// <inheritdoc />
        public void WriteSignal(Signal signal)
        {
            // Queued on the calling thread's Dispatcher, which CurrentDispatcher creates if
            // missing. It runs only when that thread pumps its queue, and it reads the instance
            // field at that time.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                instance.WriteSignalToController(signal);
            }));
        }

        /// <inheritdoc />
        public bool GetInputValue(int index)
        {
            throw new NotSupportedException("Accessing I/Os using the VRC interface is not supported.");
        }
        /// <inheritdoc />
        public bool GetOutputValue(int index)
        {
            throw new NotSupportedException("Accessing I/Os using the VRC interface is not supported.");
        }

        /// <inheritdoc />
        public void RefreshIOs()
        {
           throw new NotSupportedException("Accessing I/Os using the VRC interface is not supported.");
        }

        /// <inheritdoc />
        public OnlineConnectionState ConnectionState
        {
            get => connectionState;
            private set
            {
                // StateChanged fires only on an actual change, so repeated Disconnected
                // assignments stay silent.
                if (connectionState == value)
                {
                    return;
                }

                connectionState = value;
                StateChanged?.Invoke(this, new OnlineConnectionEventArgs(ConnectionState, TargetController));
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The first block and the instance release run on every call, whatever disposing or
        /// disposed are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (HeartBeatTimer != null)
            {
                HeartBeatTimer.Stop();
                HeartBeatTimer.Elapsed -= OnHeartBeatTimerElapsed;
                HeartBeatTimer = null;
            }

            instance?.Dispose();

            // The manager is disposed only when the connection state is past Disconnected.
            if (ConnectionState > OnlineConnectionState.Disconnected)
            {
                vrcManagerWrapper?.Dispose();
            }

            if (!disposed && disposing)
            {
                if (HeartBeatTimer != null)
                {
                    HeartBeatTimer.Elapsed -= OnHeartBeatTimerElapsed;
                    HeartBeatTimer.Dispose();
                    HeartBeatTimer = null;
                }

                // The device watcher is unhooked only on the first explicit dispose.
                if (deviceWatcher != null)
                {
                    deviceWatcher.DevicesChangedEvent -= OnDevicesChanged;
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Handlers are attached before instance.Connect, so a Connected event raised during that
        /// call is not missed.
        /// </summary>
        private void ConnectInternal()
        {
            HeartBeatTimer?.Stop();
            instance = GetInstance();
            SubscribeConnectionStateEvents(true);
            instance.Connect();
        }

        /// <summary>
        /// Handlers are detached first, so events raised by the teardown do not reach OnConnected
        /// and start a reconnect.
        /// </summary>
        private void DisconnectInternal()
        {
            HeartBeatTimer?.Stop();
            SubscribeConnectionStateEvents(false);

            if (instance != null)
            {
                // Disconnect is called only for instances at least Connected, but every instance
                // is disposed and the field cleared.
                if (instance.State >= InstanceState.Connected)
                {
                    instance?.Disconnect();
                }

                instance?.Dispose();
                instance = null;
            }
        }

        /// <summary>
        /// A fresh manager is taken on every connect, and the instance is looked up by its fixed
        /// name. A negative index means it is missing, so it is created with the first listed
        /// software version.
        /// </summary>
        private IVrcInstanceWrapper GetInstance()
        {
            vrcManagerWrapper?.Dispose();
            vrcManagerWrapper = rrs2.GetManager(TargetController);
            var name = "myInstance";
            var index = vrcManagerWrapper.GetInstanceIndex(name);
            IVrcInstanceWrapper instance;

            if (index >= 0)
            {
                instance = vrcManagerWrapper.GetInstanceFromList(index);
            }
            else
            {
                var version = vrcManagerWrapper.SoftwareVersions.First();
                instance = vrcManagerWrapper.CreateInstance(version, name);

                // A new instance still Undefined is given up to 5 seconds to raise Created.
                // WaitOne returns false on timeout, but the result is ignored and the instance is
                // returned either way.
                if (instance.State == InstanceState.Undefined)
                {
                    using (var resetEvent = new AutoResetEvent(false))
                    {
                        // The handler is removed after the wait; the flag stops a handler that is
                        // already running from setting the disposed wait handle.
                        var waiting = true;
                        EventHandler<InstanceCreatedEventArgs> onCreated = (sender, args) =>
                        {
                            // Locking on the wait handle makes the flag check and Set one step
                            // relative to the flag being cleared after the wait.
                            lock (resetEvent)
                            {
                                if (waiting)
                                {
                                    resetEvent.Set();
                                }
                            }
                        };
                        instance.Created += onCreated;
                        resetEvent.WaitOne(TimeSpan.FromSeconds(5));
                        instance.Created -= onCreated;
                        lock (resetEvent)
                        {
                            waiting = false;
                        }
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// The controller counts as alive if a manager can be obtained without an exception; that
        /// manager is disposed at once.
        /// </summary>
        private bool IsAlive()
        {
            try
            {
                using (rrs2.GetManager(TargetController))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Raised after OnConnected calls Boot, so reaching Connected takes connect, then boot.
        /// </summary>
        private void OnBooted(object sender, InstanceBootedEventArgs e)
        {
            ConnectionState = OnlineConnectionState.Connected;
            InitPosition();
            HeartBeatTimer?.Start();
        }

        private void OnConnected(object sender, InstanceConnectedEventArgs e)
        {
            // A failed connect report causes a full teardown and a new connect attempt.
            if (!e.IsConnected)
            {
                DisconnectInternal();
                ConnectInternal();

                return;
            }

            // With a null instance this lifted comparison is false and the boot branch is skipped.
            if (instance?.State < InstanceState.Running)
            {
                // Connected is deferred to OnBooted, which also reads positions and starts the
                // heartbeat.
                instance.Boot();

                return;
            }

            InitPosition();
            ConnectionState = OnlineConnectionState.Connected;
            HeartBeatTimer.Start();
        }

        private void InitPosition()
        {
            // Seeds JointValues so readers have a position before the first JointValuesChanged
            // event arrives.
            JointValues = instance.GetJointPositions();
        }

        private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            // Events without a device, for other hosts, or with other change types are ignored.
            // The host matches on base address or host name, case-insensitively.
            if (e.Device != null &&
                (TargetController.Equals(e.Device.BaseAddress, StringComparison.InvariantCultureIgnoreCase) ||
                 TargetController.Equals(e.Device.HostName, StringComparison.InvariantCultureIgnoreCase)))
            {
                switch (e.ChangeType)
                {
                    case RepositoryChangeType.Online:
                        if (CanConnect())
                        {
                            Connect();
                        }

                        break;

                    case RepositoryChangeType.Offline:
                        if (CanDisconnect())
                        {
                            Disconnect();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread when no SynchronizingObject
        /// is set, so Connect and Disconnect can run off the UI thread here.
        /// </summary>
        private void OnHeartBeatTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            RefreshState();
        }

        private void OnOutputChanged(object sender, OuputChangedEventArgs e)
        {
            // Each output change becomes one Output signal with the reported index and value,
            // paired with an empty list.
            OutputChanged?.Invoke(this,new OnlineSignalEventArgs(new Signal(e.SignalIndex,SignalType.Output,e.SignalValue), new List<Signal>()));
        }

        private void OnPositionChanged(object sender, JointValuesChangedEventArgs e)
        {
            var args = new OnlineRobotPositionChangedEventArgs(e.JointValues, null);
            // JointValues is updated before the event fires, so handlers that read the property
            // see the new position.
            JointValues = args.JointValues;
            PositionChanged?.Invoke(this, args);
        }

        private void RefreshState()
        {
            // Disabling the timer during the check stops ticks from overlapping, and the finally
            // block restores the previous setting.
            var enabled = HeartBeatTimer.Enabled;
            HeartBeatTimer.Enabled = false;

            try
            {
                if (IsAlive())
                {
                    // Example: connected at 5000 ms, the manager call fails, so Disconnect runs
                    // and the interval becomes 2000. Two seconds later a manager is obtained while
                    // Disconnected, so Connect runs and the interval returns to 5000.
                    if (ConnectionState == OnlineConnectionState.Disconnected)
                    {
                        Connect();
                        HeartBeatTimer.Interval = heartBeatIdleInterval;
                    }
                }
                else if (ConnectionState == OnlineConnectionState.Connected)
                {
                    Disconnect();
                    HeartBeatTimer.Interval = heartBeatReconnectInterval;
                }
            }
            finally
            {
                // Dispose can set the timer to null while Connect or Disconnect runs, hence the
                // check.
                if (HeartBeatTimer != null)
                {
                    HeartBeatTimer.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no instance, so calls made before GetInstance or after
        /// DisconnectInternal are harmless.
        /// </summary>
        private void SubscribeConnectionStateEvents(bool sub)
        {
            if (instance == null)
            {
                return;
            }

            if (sub)
            {
                instance.Connected += OnConnected;
                instance.Booted += OnBooted;
                instance.JointValuesChanged += OnPositionChanged;
                // This call is repeated each time handlers are attached, that is, on every
                // ConnectInternal.
                instance.SetJointReportInterval(12);
                instance.OutputChanged += OnOutputChanged;
            }
            else
            {
                instance.Booted -= OnBooted;
                instance.Connected -= OnConnected;
                instance.JointValuesChanged -= OnPositionChanged;
                instance.OutputChanged -= OnOutputChanged;
            }
        }
    }
}
