/*
 * Presents one IControllerConnector that combines a required service host connector with an
 * optional VRC connector. Connect subscribes to both connectors' events. When the VRC connector
 * can connect, it connects first and its Connected report starts the service host; otherwise the
 * service host connects directly. ActiveConnector records which connectors are up: OfficeLite
 * means both are. Position, output and message events from the inner connectors are re-raised with
 * the proxy as sender, and file, IO, runtime and axis queries go to the service host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using LanviTix.Programming.Online.Connection.ServiceHost;
using LanviTix.Programming.Online.Properties;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.KrlController.Core.Signals;
using BelneVel.OnlineServicesFacade;
using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Connection
{
    public class ConnectorProxy : IControllerConnector
    {
        /// <summary>
        /// Shared by every instance; used only for warning, info and debug output.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineConnectionHandler>();
        private OnlineConnectionState connectionState;
        private bool disposed;
        /// <summary>
        /// Last position stored by OnRobotPositionChanged. While it holds any value, the
        /// JointValues getter returns it instead of asking an inner connector.
        /// </summary>
        private IEnumerable<double> jointValues;
        private IOnlineConnectionMessage message;

        internal IControllerConnector ServiceHostConnector;
        /// <summary>
        /// Needed only by ConvertToDegree, so only the three-argument constructor supports position
        /// events from the VRC connector.
        /// </summary>
        private readonly IRobot robot;
        internal IControllerConnector VrcConnector;
        /// <summary>
        /// Axis-type codes from the service host, fetched when first needed and refreshed on
        /// AxisTypeChanged.
        /// </summary>
        private int[] allAxisTypes;

        public ConnectorProxy(IControllerConnector vrcConnector, IControllerConnector serviceHostConnector)
        {
            VrcConnector = vrcConnector;
            // The service host connector is mandatory. The VRC connector may be null, and most
            // members below check for that.
            ServiceHostConnector = serviceHostConnector ?? throw new ArgumentNullException(nameof(serviceHostConnector));
            ActiveConnector = ActiveConnectors.Disconnected;
            TargetController = serviceHostConnector.TargetController;
        }

        public ConnectorProxy(IControllerConnector vrcConnector, IControllerConnector serviceHostConnector, IRobot robot)
        {
            VrcConnector = vrcConnector;
            ServiceHostConnector = serviceHostConnector ?? throw new ArgumentNullException(nameof(serviceHostConnector));
            this.robot = robot;
            ActiveConnector = ActiveConnectors.Disconnected;
            TargetController = serviceHostConnector.TargetController;
        }

        public event EventHandler<OnlineConnectionMessageChangedEventArgs> MessageChanged;
        public event EventHandler<OnlineSignalEventArgs> OutputChanged;
        public event EventHandler<VariablesChangedEventArgs> AxisTypeChanged;
        public event EventHandler<OnlineRobotPositionChangedEventArgs> PositionChanged;
        public event EventHandler<OnlineConnectionEventArgs> StateChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IEnumerable<double> JointValues
        {
            get
            {
                // A null or empty stored sequence falls through to the inner connectors. When the
                // service host cannot report position, the VRC connector is asked instead.
                var properJointValues = jointValues;
                if (properJointValues != null && properJointValues.Any()) return properJointValues;

                if (!ServiceHostConnector.CanUpdatePosition)
                    return VrcConnector?.JointValues;

                return ServiceHostConnector?.JointValues;
            }
            set => jointValues = value;
        }

        public OnlineConnectionState ConnectionState
        {
            get => connectionState;
            private set
            {
                // Raises StateChanged only on an actual change, so repeated Connected reports from
                // inner connectors produce one event.
                if (connectionState == value) return;

                connectionState = value;
                StateChanged?.Invoke(this, new OnlineConnectionEventArgs(ConnectionState, HostName));
            }
        }

        public IFileAccess FileAccess => ServiceHostConnector.FileAccess;

        public IControllerRuntime Runtime => ServiceHostConnector?.Runtime;

        public IVariableWatcher VariableWatcher => ServiceHostConnector.VariableWatcher;

        public ISimulationOperationContext OperationContext => ServiceHostConnector.OperationContext;

        public IRuntimeMessageWindowFacade Messages => ServiceHostConnector.Messages;

        public string InterfaceType
        {
            get
            {
                if (ActiveConnector != ActiveConnectors.Disconnected)
                    return ActiveConnector.ToString();
                // Shows the localized disconnected text instead of the enum name.
                return Resources.Disconnected;
            }
        }

        /// <summary>
        /// Uses the VRC connector's answer unless that connector is missing or returns null, then
        /// the service host's.
        /// </summary>
        public bool? IsSimulationEnvironment => VrcConnector?.IsSimulationEnvironment ?? ServiceHostConnector.IsSimulationEnvironment;

        public IOnlineConnectionMessage Message
        {
            get => message;
            set
            {
                // Compares by reference, so a new message object with the same content still
                // raises MessageChanged.
                if (ReferenceEquals(message, value)) return;

                message = value;
                MessageChanged?.Invoke(this, new OnlineConnectionMessageChangedEventArgs(Message));
            }
        }

        public string TargetController { get; }

        public string HostName
        {
            // Prefers the service host's name. The setter writes the same name to both connectors.
            get => ServiceHostConnector.HostName ?? VrcConnector.HostName;
            set
            {
                ServiceHostConnector.HostName = value;
                if (VrcConnector != null)
                    VrcConnector.HostName = value;
            }
        }

        public List<Signal> BinaryInput => ServiceHostConnector?.BinaryInput;

        public List<Signal> BinaryOutput => ServiceHostConnector?.BinaryOutput;

        public bool SignalsOutdated
        {
            get
            {
                // In OfficeLite mode (both connectors active), the VRC connector owns signal
                // state. In every other mode, the service host does.
                return ActiveConnector == ActiveConnectors.OfficeLite ? VrcConnector.SignalsOutdated : ServiceHostConnector.SignalsOutdated;
            }
            set
            {
                if (VrcConnector != null && ActiveConnector == ActiveConnectors.OfficeLite)
                    VrcConnector.SignalsOutdated = value;
                else
                    ServiceHostConnector.SignalsOutdated = value;
            }
        }

        public bool CanUpdatePosition => (VrcConnector?.CanUpdatePosition ?? false) || (ServiceHostConnector?.CanUpdatePosition ?? false);

        public bool CanConnect()
        {
            if (ServiceHostConnector == null) return false;

            // With a VRC connector present, only its CanConnect decides, because Connect then
            // starts the service host from the VRC Connected event. Without one, the service host
            // decides.
            if (VrcConnector == null && !ServiceHostConnector.CanConnect()) return false;

            if (VrcConnector != null && !VrcConnector.CanConnect()) return false;

            return true;
        }

        public bool CanDisconnect()
        {
            if (ServiceHostConnector == null) return false;

            // Both connectors must allow disconnecting.
            if (!ServiceHostConnector.CanDisconnect()) return false;

            if (VrcConnector != null && !VrcConnector.CanDisconnect()) return false;

            return true;
        }

        public void Connect()
        {
            // Handlers are removed before they are added, so calling Connect again does not
            // subscribe them twice.
            ConnectionState = OnlineConnectionState.Connecting;
            ServiceHostConnector.StateChanged -= OnServiceHostConnectorStateChanged;
            ServiceHostConnector.PositionChanged -= OnRobotPositionChanged;
            ServiceHostConnector.MessageChanged -= OnMessageChanged;
            ServiceHostConnector.StateChanged += OnServiceHostConnectorStateChanged;
            ServiceHostConnector.PositionChanged += OnRobotPositionChanged;
            ServiceHostConnector.MessageChanged += OnMessageChanged;

            if (VrcConnector != null && VrcConnector.CanConnect())
            {
                VrcConnector.StateChanged -= OnVrcConnectorStateChanged;
                VrcConnector.PositionChanged -= OnRobotPositionChanged;
                VrcConnector.MessageChanged -= OnMessageChanged;
                VrcConnector.OutputChanged -= OnOutputChanged;
                VrcConnector.StateChanged += OnVrcConnectorStateChanged;
                VrcConnector.PositionChanged += OnRobotPositionChanged;
                VrcConnector.MessageChanged += OnMessageChanged;
                VrcConnector.OutputChanged += OnOutputChanged;
                // Returns without connecting the service host. OnVrcConnectorStateChanged connects
                // it once the VRC reports Connected, and ConnectionState stays Connecting until
                // then.
                VrcConnector.Connect();
                return;
            }

            if (ServiceHostConnector != null)
            {
                ServiceHostConnector.Connect();
                // Marks the service host active right away. The later Connected report calls
                // AddActiveConnector again, which leaves ServiceHost unchanged.
                AddActiveConnector(ActiveConnectors.ServiceHost);
            }
            else
            {
                ConnectionState = OnlineConnectionState.Disconnected;
            }
        }

        public void Disconnect()
        {
            try
            {
                if (VrcConnector != null && VrcConnector.CanDisconnect())
                {
                    VrcConnector.Disconnect();
                    RemoveActiveConnector(ActiveConnectors.OfficeLite);
                }
            }
            catch (Exception ex)
            {
                // A VRC failure is only logged, and the finally block still disconnects the
                // service host.
                Logger.Warn("Error disconnecting VRCConnector", ex);
            }
            finally
            {
                if (ServiceHostConnector != null && ServiceHostConnector.CanDisconnect())
                {
                    // The active state is cleared before Disconnect, so a Disconnected report
                    // raised during the call no longer sees ServiceHost active.
                    RemoveActiveConnector(ActiveConnectors.ServiceHost);
                    ServiceHostConnector.Disconnect();
                }
            }
        }

        public void Refresh()
        {
            // Prefers the VRC connector; the service host refreshes only when there is no VRC
            // connector.
            if (VrcConnector == null)
                ServiceHostConnector?.Refresh();
            else
                VrcConnector.Refresh();
        }

        public int[] GetAxisTypes()
        {
            return ServiceHostConnector.GetAxisTypes();
        }

        public void WriteSignal(Signal signal)
        {
            // Only output signals, and only while connected, go to the VRC connector. Any other
            // case is dropped without a message unless the VRC connector is missing.
            if (ConnectionState == OnlineConnectionState.Connected && VrcConnector != null && signal.Type == SignalType.Output)
                VrcConnector.WriteSignal(signal);
            else if (VrcConnector == null)
                Logger.Info("Can't write signal to servicehost, VrcConnector is null");
        }

        public bool GetInputValue(int index)
        {
            // ServiceHostConnector is null after Dispose, so IO reads then throw
            // OnlineServiceFaultException.
            if (ServiceHostConnector == null)
                throw new OnlineServiceFaultException();

            return ServiceHostConnector.GetInputValue(index);
        }

        public bool GetOutputValue(int index)
        {
            if (ServiceHostConnector == null)
                throw new OnlineServiceFaultException();

            return ServiceHostConnector.GetOutputValue(index);
        }

        public void RefreshIOs()
        {
            ServiceHostConnector?.RefreshIOs();
            // Goes through the SignalsOutdated setter, so in OfficeLite mode the VRC connector's
            // flag is cleared.
            SignalsOutdated = false;
        }

        public ActiveConnectors ActiveConnector { get; private set; }

        internal void RemoveActiveConnector(ActiveConnectors removedConnector)
        {
            // Example: OfficeLite minus ServiceHost gives Vrc, and OfficeLite minus Vrc gives
            // ServiceHost. Removing the current value gives Disconnected. Removing a connector
            // that is not active, such as Vrc while only ServiceHost is active, changes nothing.
            if (ActiveConnector == removedConnector) ActiveConnector = ActiveConnectors.Disconnected;
            if (ActiveConnector == ActiveConnectors.OfficeLite)
                ActiveConnector = removedConnector == ActiveConnectors.ServiceHost
                                      ? ActiveConnectors.Vrc
                                      : ActiveConnectors.ServiceHost;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Handlers are detached before each inner connector is disposed. Both references are
            // then nulled, so later calls that reach an inner connector fail.
            if (!disposed & disposing)
            {
                if (VrcConnector != null)
                {
                    VrcConnector.StateChanged -= OnVrcConnectorStateChanged;
                    VrcConnector.MessageChanged -= OnMessageChanged;
                    VrcConnector.PositionChanged -= OnRobotPositionChanged;
                    VrcConnector?.Dispose();
                    VrcConnector = null;
                }

                if (ServiceHostConnector != null)
                {
                    ServiceHostConnector.StateChanged -= OnServiceHostConnectorStateChanged;
                    ServiceHostConnector.MessageChanged -= OnMessageChanged;
                    ServiceHostConnector.PositionChanged -= OnRobotPositionChanged;
                    ServiceHostConnector.OutputChanged -= OnOutputChanged;
                    ServiceHostConnector.AxisTypeChanged -= OnAxisTypeChanged;
                    ServiceHostConnector?.Dispose();
                    ServiceHostConnector = null;
                }
            }

            disposed = true;
        }

        private void OnAxisTypeChanged(object sender, VariablesChangedEventArgs e)
        {
            // Refreshes the cache used by GetAxisTypeFromServiceHost before subscribers hear of
            // the change.
            allAxisTypes = ServiceHostConnector.GetAxisTypes();
            AxisTypeChanged?.Invoke(this, e);
        }

        private void AddActiveConnector(ActiveConnectors active)
        {
            switch (ActiveConnector)
            {
                case ActiveConnectors.Disconnected:
                    ActiveConnector = active;
                    break;
                case ActiveConnectors.Vrc:
                    // A second, different connector upgrades the state to OfficeLite. Example: Vrc
                    // active, then ServiceHost added, gives OfficeLite. Adding the same connector
                    // or Disconnected leaves the state as it is.
                    if (active != ActiveConnector && active != ActiveConnectors.Disconnected)
                        ActiveConnector = ActiveConnectors.OfficeLite;
                    break;
                case ActiveConnectors.ServiceHost:
                    if (active != ActiveConnector && active != ActiveConnectors.Disconnected)
                        ActiveConnector = ActiveConnectors.OfficeLite;
                    break;
                case ActiveConnectors.OfficeLite:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnMessageChanged(object sender, OnlineConnectionMessageChangedEventArgs e)
        {
            Message = e.Message;
        }
        
        private void OnOutputChanged(object sender, OnlineSignalEventArgs e)
        {
            // When a VRC connector exists, service host outputs are not forwarded, so subscribers
            // receive outputs only from the VRC side. Without one, service host outputs pass
            // through.
            if (!(sender is ServiceHostConnector) || VrcConnector == null)
                OutputChanged?.Invoke(this, e);
        }


        private void OnRobotPositionChanged(object sender, OnlineRobotPositionChangedEventArgs args)
        {
            var convertedArgs = new OnlineRobotPositionChangedEventArgs(args.JointValues, args.CartesianValues);
            // Only VRC positions are converted to degrees before they are stored. The event below
            // is raised with the incoming args, and service host positions are again suppressed
            // when a VRC connector exists.
            JointValues = sender is VRC.VrcConnector ? ConvertToDegree(convertedArgs.JointValues) : convertedArgs.JointValues;

            if (!(sender is ServiceHostConnector) || VrcConnector == null)
                PositionChanged?.Invoke(this, args);
        }

        private IEnumerable<double> ConvertToDegree(IEnumerable<double> argsJointValues)
        {
            // Always yields at least six values. Example: a robot with four joints reporting seven
            // values gives four converted joints, zeros in slots four and five, then slot six
            // handled as an external axis.
            var argsJointValuesArray = argsJointValues.ToArray();
            
            var convertedJointValues = new List<double>();

            for (int i = 0; i < 6; i++)
            {
                // In the main six axes, only rotatory axes are converted; linear, endless and
                // custom values pass through unchanged.
                if (i < robot.RobotController.Joints.Count)
                    convertedJointValues.Add(GetAxisTypeFromServiceHost(i).Equals(AxisTypes.Rotatory)
                                                 ? MathHelper.ToDegrees(argsJointValuesArray[i])
                                                 : argsJointValuesArray[i]);
                else
                    convertedJointValues.Add(0);

            }

            for (int i = 6; i < argsJointValuesArray.Length; i++)
            {
                // External axes within the robot's external joint count are converted unless
                // linear. Values beyond that count are copied unchanged.
                if (i < robot.RobotController.ExternalJoints.Count + 6)
                {
                    switch (GetAxisTypeFromServiceHost(i))
                    {
                        case AxisTypes.Linear:
                            convertedJointValues.Add(argsJointValuesArray[i]);
                            break;
                        case AxisTypes.Rotatory:
                            convertedJointValues.Add(MathHelper.ToDegrees(argsJointValuesArray[i]));
                            break;
                        case AxisTypes.Endless:
                            convertedJointValues.Add(MathHelper.ToDegrees(argsJointValuesArray[i]));
                            break;
                        case AxisTypes.Custom:
                            convertedJointValues.Add(MathHelper.ToDegrees(argsJointValuesArray[i]));
                            break;
                        default: throw new ArgumentOutOfRangeException();
                    }
                }
                else
                    convertedJointValues.Add(argsJointValuesArray[i]);

            }
            return convertedJointValues;
        }

        private AxisTypes GetAxisTypeFromServiceHost(int axisNumber)
        {
            try
            {
                // Fetched lazily. If the fetch or the indexing throws, the failure is logged at
                // debug level and the axis is treated as Custom.
                if (allAxisTypes == null)
                    allAxisTypes = ServiceHostConnector.GetAxisTypes();

                if (allAxisTypes != null)
                {
                    switch (allAxisTypes[axisNumber])
                    {
                        case 1:
                            return AxisTypes.Linear;
                        case 3:
                            return AxisTypes.Rotatory;
                        case 5:
                            return AxisTypes.Endless;
                        default:
                            // Any code not matched above maps to Custom, and so does a null array.
                            return AxisTypes.Custom;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("Getting axis types from WVSH failed.", ex);
            }

            return AxisTypes.Custom;
        }

        private void OnServiceHostConnectorStateChanged(object sender, OnlineConnectionEventArgs e)
        {
            if (e.State == OnlineConnectionState.Connected)
            {
                // If the VRC is already active, this makes the state OfficeLite.
                AddActiveConnector(ActiveConnectors.ServiceHost);
                ConnectionState = OnlineConnectionState.Connected;
                if (ServiceHostConnector != null)
                {
                    // Output and axis-type handlers are attached only after connection. They are
                    // detached first, so a second Connected report attaches them once.
                    ServiceHostConnector.OutputChanged -= OnOutputChanged;
                    ServiceHostConnector.AxisTypeChanged -= OnAxisTypeChanged;
                    ServiceHostConnector.OutputChanged += OnOutputChanged;
                    ServiceHostConnector.AxisTypeChanged += OnAxisTypeChanged;
                }
                // Warns subscribers that positions cannot be read from the service host.
                // JointValues then falls back to the VRC connector.
                if (ServiceHostConnector != null && !ServiceHostConnector.CanUpdatePosition)
                    Message = new OnlineConnectionMessage(
                        Resources.NoMovementInAutShort, 
                        string.Format(Resources.NoMovementInAutMessage), 
                        OnlineConnectionMessageType.Warning);
            }

            // A Disconnected report matters only after a full connection, so a failure during
            // Connecting leaves the state Connecting.
            if (e.State == OnlineConnectionState.Disconnected && ConnectionState == OnlineConnectionState.Connected)
            {
                ConnectionState = OnlineConnectionState.Disconnected;
                RemoveActiveConnector(ActiveConnectors.ServiceHost);
            }
        }

        private void OnVrcConnectorStateChanged(object sender, OnlineConnectionEventArgs e)
        {
            if (e.State == OnlineConnectionState.Connected)
            {
                AddActiveConnector(ActiveConnectors.Vrc);
                // Starts the service host once the VRC is up. The proxy reports Connected only
                // after the service host does.
                ServiceHostConnector.Connect();
            }

            if (e.State == OnlineConnectionState.Disconnected && ConnectionState == OnlineConnectionState.Connected)
            {
                RemoveActiveConnector(ActiveConnectors.Vrc);
                ConnectionState = OnlineConnectionState.Disconnected;
            }
        }
    }
}
