/*
 * Keeps one simulated component's KRL executor connected to a real controller. Changes to the
 * executor's OnlineAddress and OnlineExecution properties drive the whole flow. Each change tears
 * down the current connector. When online execution is on and an address is set, the missing host
 * or IP part is then filled in on a worker thread, and the connector factory is asked for a new
 * connector. State and Message follow the connector's events and are raised again as StateChanged
 * and MessageChanged. Failure messages carry ConfigureRemoteAddress as their resolve action, so
 * the user can pick another controller.
 */
namespace LanviTix.Programming.Online
{
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using Syritia.Components;
    using Caliburn.Micro;
    using Landalia.Logging;
    using LanviTix.Programming.Online.Connection;
    using LanviTix.Programming.Online.IO;
    using LanviTix.Programming.Online.Properties;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Execution;
    using LanviTix.ProgrammingCore.Online;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Simulation;
    using BelneVel.Krl2.Io;
    using TelveVo.Create3D;

    internal class OnlineConnectionHandler : IOnlineConnectionHandler, IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineConnectionHandler>();
        private readonly IConnectorFactory connectorFactory;
        private readonly IMessageService messageService;
        private readonly PropertyMonitor executorPropertyMonitor;
        private IControllerConnector controllerConnector;
        private bool disposed;
        /// <summary>
        /// Created on the first GetKrlFileSystem call for the current connector, and cleared when
        /// that connector is shut down. It is then disposed together with the connector in the
        /// background.
        /// </summary>
        private OnlineKrlFileSystem fileSystem;
        private IOnlineConnectionMessage message;

        public OnlineConnectionHandler(ISimComponent component, IConnectorFactory connectorFactory, IMessageService messageService)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            this.connectorFactory = connectorFactory ?? throw new ArgumentNullException(nameof(connectorFactory));
            // Unlike the other arguments, messageService is not checked for null. It is used only
            // when a connector reports Connected.
            this.messageService = messageService;
            KrlExecutor = component.GetKrlExecutor() ?? throw new ArgumentException("No KrlExecutor defined in the component.");
            // The monitor reports executor property changes to OnKrlExecutorPropertyChanged, which
            // reconnects on OnlineAddress or OnlineExecution changes.
            executorPropertyMonitor = new PropertyMonitor(KrlExecutor);
            executorPropertyMonitor.PropertyChanged += this.OnKrlExecutorPropertyChanged;
            State = OnlineConnectionState.Disconnected;
            // Starts the first connection attempt at once. If online execution is off or no
            // address is set, it sets the not-configured message instead.
            UpdateConnector(KrlExecutor.OnlineExecution);
        }

        public event EventHandler<OnlineConnectionMessageChangedEventArgs> MessageChanged;

        public event EventHandler<OnlineConnectionStateChangedEventArgs> StateChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public OnlineConnectionMode ConnectionMode => KrlExecutor.OnlineConnectionMode;

        public IKrlFileSystem GetKrlFileSystem()
        {
            // HostName is set only after UpdateConnector has resolved a complete address, so
            // calling this before then throws rather than returning null.
            if (string.IsNullOrWhiteSpace(HostName))
                throw new ArgumentException("OnlineAddress is required.", nameof(HostName));

            if (controllerConnector == null)
                return null;

            // One file system is cached per connector, built from its TargetController and the
            // connector itself.
            return fileSystem ?? (fileSystem = new OnlineKrlFileSystem(controllerConnector.TargetController, controllerConnector));
        }

        public OnlineConnectionState State { get; private set; }

        public ISimulationOperationContext OperationContext => controllerConnector?.OperationContext;

        public IOnlineConnectionMessage Message
        {
            get => message;

            private set
            {
                // Compares references, not content, so two equal but distinct message objects each
                // raise MessageChanged.
                if (ReferenceEquals(message, value))
                    return;

                message = value;
                MessageChanged?.Invoke(this, new OnlineConnectionMessageChangedEventArgs(Message));
            }
        }

        /// <summary>
        /// Falls back to the Disconnected resource text while no connector exists.
        /// </summary>
        public string InterfaceType => controllerConnector?.InterfaceType ?? Resources.Disconnected;

        public ISimComponent Component { get; }

        public string HostName { get; private set; }

        public string IpAddress { get; private set; }

        public IKrlRobotExecutor KrlExecutor { get; }

        internal IControllerConnector GetControllerConnector()
        {
            return controllerConnector;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the managed path releases anything. The flag is set in both cases, so a second
            // Dispose call does nothing.
            if (!disposed && disposing)
            {
                // Must run while controllerConnector still refers to the connector, because
                // SubscribeEvents acts on that field.
                SubscribeEvents(false);

                executorPropertyMonitor.PropertyChanged -= this.OnKrlExecutorPropertyChanged;
                executorPropertyMonitor.Dispose();

                controllerConnector?.Dispose();
            }

            disposed = true;
        }

        private static void AddToDeviceWatcher(string address)
        {
            // Empty addresses are skipped, and any exception from the watcher is swallowed, so
            // device monitoring cannot stop the connection attempt.
            if (string.IsNullOrEmpty(address)) return;
            var onlineDevices = IoC.Get<ISyritiaComponentFramework>()?.GetService(typeof(BelneVel.Online.IOnlineDevices)) as BelneVel.Online.IOnlineDevices;
            try
            {
                onlineDevices?.AllDeviceWatcher.AddMonitoringAddress(address, true);
            }
            catch (Exception)
            {
            }
        }

        private string CheckAndFillKrlExecutor()
        {
            // Runs on a worker thread from UpdateConnector and returns a complete address string
            // without changing the executor. With an IP but no host, the IP is used for both
            // parts. With a host but no IP, the IP comes from a lookup of the host name; if that
            // throws, the caller logs it as a DNS error. When both parts are present, the
            // executor's current string comes back unchanged, and UpdateConnector takes that as
            // the signal to connect.
            var ipAddress = KrlExecutor.OnlineAddress.GetIpAddress();
            var hostName = KrlExecutor.OnlineAddress.GetHostName();
            if (string.IsNullOrEmpty(ipAddress))
                return OnlineAddressExtensions.CreateOnlineAddress(hostName, OnlineConnectionHelper.GetIpFromAddressInfo(hostName));
            if (string.IsNullOrEmpty(hostName))
                return OnlineAddressExtensions.CreateOnlineAddress(ipAddress, ipAddress);
            return KrlExecutor.OnlineAddress;
        }

        private void ConfigureRemoteAddress()
        {
            // Used as the resolve action of failure messages. Picking a controller rewrites
            // OnlineAddress, which triggers a new UpdateConnector pass. If nothing is selected,
            // the address stays as it is.
            var dialog = IoC.Get<LanviTix.ProgrammingCore.Online.IControllerSelectionDialog>();
            if (dialog.Select(out var ip, out var hostName))
                KrlExecutor.OnlineAddress = OnlineAddressExtensions.CreateOnlineAddress(hostName, ip);
        }

        private void CreateConnector()
        {
            // HostName stays null until UpdateConnector has resolved an address.
            if (HostName == null)
                return;

            try
            {
                controllerConnector = connectorFactory.CreateConnector(OnlineAddressExtensions.CreateOnlineAddress(HostName, IpAddress), Component);
                if (controllerConnector == null) return;

                // Subscribing before Connect means state and message changes raised during the
                // connect reach this handler.
                SubscribeEvents(true);

                // Copies the connector's initial state directly, without raising StateChanged.
                State = controllerConnector.ConnectionState;
                controllerConnector.Connect();
            }
            catch (ConnectionNotPossibleException ex)
            {
                // A failure reported for another host, such as one left over from an earlier
                // address, is caught and then ignored.
                if (ex.HostName.GetHostName().Equals(HostName, StringComparison.OrdinalIgnoreCase))
                {
                    State = OnlineConnectionState.Disconnected;
                    if (this.KrlExecutor != null && ex.ResetOnlineAddress)
                        this.KrlExecutor.OnlineAddress = "";
                    Message = new OnlineConnectionMessage(Resources.ConnectionFailed, string.Format(Resources.ConnectionFailMessage, HostName), OnlineConnectionMessageType.Failure, ConfigureRemoteAddress);
                    StateChanged?.Invoke(this, new OnlineConnectionStateChangedEventArgs(State, HostName));
                }
            }
        }

        private void OnControllerConnectorMessageChanged(object sender, OnlineConnectionMessageChangedEventArgs e)
        {
            // When the message is a new object, the setter already raises MessageChanged.
            // Subscribers then receive it twice, the second time with the connector's own event
            // args.
            Message = e.Message;
            MessageChanged?.Invoke(this, e);
        }

        private void OnControllerConnectorStateChanged(object sender, OnlineConnectionEventArgs e)
        {
            Logger.Info($"Connection State changed from '{State}' to '{e.State}' for {e.TargetController}");

            if (e.State == OnlineConnectionState.Connected && controllerConnector != null)
            {
                // Asks the provider for an online program manager when none exists yet and the
                // executor runs online in Active mode. The returned value is not kept here.
                if( KrlExecutor.OnlineProgramManager == null && KrlExecutor.OnlineExecution && KrlExecutor.OnlineConnectionMode == OnlineConnectionMode.Active)
                    IoC.Get<IProgramManagerProvider>().GetOnlineProgramManager(Component);

                Dispatcher.CurrentDispatcher.Invoke(() => messageService.AppendMessage(Resources.SignalOnlySyncdOnSimStart, MessageLevel.Info));
                // IO values are refreshed on every transition to Connected.
                controllerConnector?.RefreshIOs();
            }

            // StateChanged is raised only when the state actually changes, and it names the
            // connector's target controller.
            var previous = State;
            State = e.State;
            if (previous != State)
                StateChanged?.Invoke(this, new OnlineConnectionStateChangedEventArgs(e.State, e.TargetController));
        }

        private void OnKrlExecutorPropertyChanged(object sender, PropertyEventArgs e)
        {
            // Both properties lead to a full reconnect, with the current OnlineExecution flag
            // passed as reset.
            if (e.Property.Name == "OnlineAddress")
                UpdateConnector(KrlExecutor.OnlineExecution);

            if (e.Property.Name == "OnlineExecution")
                UpdateConnector(KrlExecutor.OnlineExecution);
        }

        /// <summary>
        /// Unsubscribes first, so events from the old connector cannot reach this handler.
        /// The fields are cleared at once, so a connector created next is not touched; disconnect
        /// and dispose of the old one run in the background. State becomes Disconnected at once,
        /// before the disconnect finishes.
        /// </summary>
        private void ShutdownConnector()
        {
            // Read before the field is cleared, so the StateChanged event and the log still name
            // the old host.
            var connectorHost = controllerConnector?.HostName;
            SubscribeEvents(false);
            var connector = controllerConnector;
            var oldFileSystem = fileSystem;
            controllerConnector = null;
            fileSystem = null;
            Task.Run(() =>
                {
                    try
                    {
                        connector?.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Failing to disconnect from ConnectorProxy", ex);
                    }
                    finally
                    {
                        connector?.Dispose();
                        oldFileSystem?.Dispose();
                    }
                });

            State = OnlineConnectionState.Disconnected;
            StateChanged?.Invoke(this, new OnlineConnectionStateChangedEventArgs(State, connectorHost));
            Logger.Info($"Shutdown connector for {connectorHost} successful");
        }

        private void SubscribeEvents(bool subscribe)
        {
            // Without a connector there is nothing to attach or detach.
            if (controllerConnector == null)
                return;

            if (subscribe)
            {
                controllerConnector.MessageChanged += OnControllerConnectorMessageChanged;
                controllerConnector.StateChanged += OnControllerConnectorStateChanged;
            }
            else
            {
                controllerConnector.MessageChanged -= OnControllerConnectorMessageChanged;
                controllerConnector.StateChanged -= OnControllerConnectorStateChanged;
            }
        }

        /// <summary>
        /// Any existing connector is shut down first. A failure there is only logged, so a new
        /// connection can still be attempted.
        /// </summary>
        private void UpdateConnector(bool reset)
        {
            if (controllerConnector != null)
            {
                try
                {
                    ShutdownConnector();
                }
                catch (Exception ex)
                {
                    Logger.Warn("Shutdown error: ", ex);
                }
            }

            // With online execution off (reset false) or no address, no connector is created.
            // State is assigned directly here, so StateChanged is not raised.
            if (string.IsNullOrEmpty(KrlExecutor.OnlineAddress) || !reset)
            {
                Message = new OnlineConnectionMessage(Resources.RemoteAddressNotConfigured, Resources.RemoteAddressNotConfigured, OnlineConnectionMessageType.Failure, ConfigureRemoteAddress);
                State = OnlineConnectionState.Disconnected;
                return;
            }

            State = OnlineConnectionState.Connecting;

            // The host name is captured now so the continuation can tell whether the address
            // changed while the lookup ran.
            string hostName = KrlExecutor.OnlineAddress.GetValidAddress();
            Message = new OnlineConnectionMessage(Resources.Connecting, string.Format(Resources.ConnectingMessage, hostName), OnlineConnectionMessageType.Info);

            // Example: OnlineAddress holds host robot1 but no IP. CheckAndFillKrlExecutor returns
            // a new string with robot1 and the looked-up IP. That string differs from
            // OnlineAddress, so the else branch writes it back. The property change runs
            // UpdateConnector again; on that pass both parts are present, the same string comes
            // back, and HostName, IpAddress and the connector are set up.
            Task.Run(() => CheckAndFillKrlExecutor()).ContinueWith(task =>
            {
                if (task.Exception != null)
                {
                    // The failure message is set only if the address still has the host this
                    // lookup started for. Otherwise a newer attempt has already replaced the
                    // message.
                    if (hostName.Equals(KrlExecutor.OnlineAddress.GetHostName()))
                    {
                        Message = new OnlineConnectionMessage(Resources.ConnectionFailed, string.Format(Resources.ConnectionFailMessage, hostName), OnlineConnectionMessageType.Failure, ConfigureRemoteAddress);
                        Logger.Error("DNS error: ", task.Exception);
                    }
                    State = OnlineConnectionState.Disconnected;
                }
                else if (task.Result == KrlExecutor.OnlineAddress)
                {
                    HostName = KrlExecutor.OnlineAddress.GetHostName();
                    IpAddress = KrlExecutor.OnlineAddress.GetIpAddress();
                    AddToDeviceWatcher(HostName);
                    CreateConnector();
                }
                else
                    KrlExecutor.OnlineAddress = task.Result;
            });
        }
    }
}
