/*
 * Presents a configured EtherCAT device in the topology editor as a bindable view model. The
 * constructor reads the device's DTM parameters synchronously. It copies the address, alias,
 * disconnectable flag and distributed-clock settings into properties that raise change
 * notifications. Ports are added later by InitializeAvailablePorts, which needs the full list of
 * available devices so it can link input port A to the port of the previous device. The four
 * side-port properties are recomputed on every read through the injected port detector, and
 * GetPinDirectionForPort maps a port back to its side by comparing names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Media;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.EtherCat.LayoutCalculator;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Command;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device
{
    public class EtherCatConfiguredDeviceViewModel : ConfiguredDeviceViewModel, IEtherCatDeviceViewModelForUi, IEtherCatConfiguredDeviceViewModel
    {
        /// <summary>
        /// Decides which available port sits on each side; every read of TopPort, BottomPort,
        /// LeftPort or RightPort queries it again.
        /// </summary>
        private readonly IPortDetector portDetector;

        /// <summary>
        /// Name of the input port, which is built separately from the device's other connectors so
        /// it is never added twice.
        /// </summary>
        private const string PortNameForA = "A";

        private ushort alias;
        private string displayStationName;
        private bool disconnectable;
        /// <summary>
        /// Starts true, and the constructor sets it to true again through SetIsAlwaysAvailable so a
        /// change notification is also raised.
        /// </summary>
        private bool deviceIsAlwaysAvailable = true;

        public EtherCatConfiguredDeviceViewModel(INamedDeviceDtm deviceDtm, ITopologyEditorViewModel topologyEditorViewModel, IPortDetector portDetector)
            : base(new EtherCatTopologyServices(), deviceDtm, topologyEditorViewModel)
        {
            this.portDetector = portDetector;
            SetIsAlwaysAvailable(true);
            // The parameters are stored before the EtherCAT section is read; if that section is
            // null, the station name, alias, flags and clock values keep their defaults (null, 0,
            // false).
            DtmParameters = GenericEtherCatDeviceDtm.GetParametersSync(deviceDtm);
            var parameters = DtmParameters.GetEtherCatParameters();
            if (parameters != null)
            {
                // The station name holds the EtherCAT address as text, and
                // DisplayStationNameAsAddress parses it back into a number.
                DisplayStationName = parameters.GetEtherCatAddress().ToString();
                Alias = parameters.EtherCATDeviceIdentity.alias;
                Disconnectable = parameters.EtherCATDeviceIdentity.disconnectable;
                SupportsDistributedClock = parameters.DistributedClock != null;
                // True only when a distributed-clock section exists and its referenceClock flag is
                // set.
                IsReferenceClock = parameters.DistributedClock != null && parameters.DistributedClock.referenceClock;
            }
            ValidateDeviceCommand = new ValidateDeviceCommand(this);
        }

        public DTMParameterRoot DtmParameters { get; set; }

        public ValidateDeviceCommand ValidateDeviceCommand { get; }

        public bool IsReferenceClock { get; }
        public bool SupportsDistributedClock { get; }

        /// <summary>
        /// Raises notifications for Alarms, IsValid and Modified, so the UI rereads all three after
        /// the alarm set changes; IsValid is derived from Alarms.
        /// </summary>
        public void UpdateAlarms()
        {
            FirePropertyChanged(() => Alarms);
            FirePropertyChanged(() => IsValid);
            FirePropertyChanged(() => Modified);
        }

        /// <summary>
        /// A device is valid exactly when it has no alarms.
        /// </summary>
        public override bool IsValid => !Alarms.Any();

        public ushort Alias
        {
            get { return alias; }
            set
            {
                // Unlike Disconnectable, this setter raises a notification even when the value is
                // unchanged.
                alias = value;
                FirePropertyChanged(() => Alias);
            }
        }

        public bool Disconnectable
        {
            get { return disconnectable; }
            set
            {
                // Skips the notification when the value is unchanged.
                if (disconnectable == value)
                {
                    return;
                }
                disconnectable = value;
                FirePropertyChanged(() => Disconnectable);
            }
        }

        public ushort DisplayStationNameAsAddress
        {
            get
            {
                ushort address;
                // Returns 0 when the name is null, not numeric or outside 0..65535; for example,
                // "1001" gives 1001 and "70000" gives 0.
                if (ushort.TryParse(DisplayStationName, out address))
                {
                    return address;
                }
                return 0;
            }
        }

        public sealed override string DisplayStationName
        {
            get { return displayStationName; }
            set
            {
                displayStationName = value;
                FirePropertyChanged(() => DisplayStationName);
            }
        }

        public override bool IsAlwaysAvailable => deviceIsAlwaysAvailable;

        public int ImageHeight => 20;

        public int ImageWidth => 20;

        /// <summary>
        /// A new brush is created on each read.
        /// </summary>
        public virtual SolidColorBrush BackgroundColor => new SolidColorBrush(Colors.LightBlue);

        /// <summary>
        /// Each read builds a new wrapper from the current AvailablePorts, so the result reflects
        /// ports that have been added since the last read.
        /// </summary>
        public IDevicePortVmForUi TopPort => new DevicePortVmForUi(portDetector.GetPortForPosition(AvailablePorts, PinDirection.Top), PinDirection.Top);
        public IDevicePortVmForUi BottomPort => new DevicePortVmForUi(portDetector.GetPortForPosition(AvailablePorts, PinDirection.Bottom), PinDirection.Bottom);
        public IDevicePortVmForUi LeftPort => new DevicePortVmForUi(portDetector.GetPortForPosition(AvailablePorts, PinDirection.Left), PinDirection.Left);
        public IDevicePortVmForUi RightPort => new DevicePortVmForUi(portDetector.GetPortForPosition(AvailablePorts, PinDirection.Right), PinDirection.Right);

        /// <summary>
        /// Checks the sides in the order top, bottom, left, right, and the first name match wins. A
        /// port that matches no side falls back to Top. Each check builds new wrappers and queries
        /// the detector again, and a side with a null PortVm never matches.
        /// </summary>
        public PinDirection GetPinDirectionForPort(IDevicePortViewModel port)
        {
            if (TopPort.PortVm?.Name == port.Name)
            {
                return PinDirection.Top;
            }
            if (BottomPort.PortVm?.Name == port.Name)
            {
                return PinDirection.Bottom;
            }
            if (LeftPort.PortVm?.Name == port.Name)
            {
                return PinDirection.Left;
            }
            if (RightPort.PortVm?.Name == port.Name)
            {
                return PinDirection.Right;
            }
            return PinDirection.Top;
        }

        public override bool IsRemoveableDevice => false;

        protected override void Dispose(bool disposing)
        {
            // Stops listening to the device DTM's events before the base class disposes of its own
            // resources.
            UnsubscribeFromConfiguredDeviceDtmEvents();
            base.Dispose(disposing);
        }

        protected override void OnAvailablePortPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            base.OnAvailablePortPropertyChanged(sender, eventArgs);
            // Relays a port's Modified change as the device's Modified, so editing any port marks
            // the device as modified.
            if (eventArgs.PropertyName == "Modified")
            {
                FirePropertyChanged(() => Modified);
            }
        }

        /// <summary>
        /// Takes the label of the connector named "A" when one exists. Otherwise, including for an
        /// empty list, it uses "A" as both the name and the label.
        /// </summary>
        private static PortData CreatePortDataForPortA(IList<Ctk.EcCtk.SlaveDataPort> ports)
        {
            var portForPortA = ports.FirstOrDefault(x => x.Name == PortNameForA);

            if (portForPortA == null)
            {
                return new PortData(PortNameForA, PortNameForA);
            }

            return new PortData(portForPortA.Name, portForPortA.Label);
        }

        /// <summary>
        /// Returns the matching connector's label, or its name when the label is null or empty. If
        /// no connector matches, or GetConnectors returns null, it returns the port's own text.
        /// </summary>
        private static string GetPreviousPortLabel(IDeviceViewModel<IDevicePortViewModel> previousDevice, PreviousPort previousPortName)
        {
            var port = previousDevice.DeviceDtm.GetConnectors()?.FirstOrDefault(p => p.Name == previousPortName.port.ToString());

            if (port == null)
            {
                return previousPortName.port.ToString();
            }

            if (string.IsNullOrEmpty(port.Label))
            {
                return port.Name;
            }

            return port.Label;
        }

        private void AddOwnPortsButNotPortA(IEnumerable<Ctk.EcCtk.SlaveDataPort> ports)
        {
            foreach (var port in ports)
            {
                // Other ports use the DTM's station name and system tag and have no partner
                // connections (null), unlike port A.
                var identification = new EtherCatPortIdentification(new PortData(port.Name, port.Label), DeviceDtm.DisplayStationName, DeviceDtm.SystemTag, null);
                AddPort(new EtherCatConfiguredPortViewModel(TopologyServices, this, identification));
            }
        }

        /// <summary>
        /// The list holds at most one partner: the first device whose system tag equals the
        /// previous port's tag. It is empty when no such device is found.
        /// </summary>
        private List<PartnerConnection> CreatePartnerConnections(PreviousPort previousPort, IEnumerable<IDeviceViewModel<IDevicePortViewModel>> allAvailableDevices)
        {
            var list = new List<PartnerConnection>();
            var previousDevice = allAvailableDevices.FirstOrDefault(x => x.SystemTag.Equals(previousPort.fdt_systemTag));
            if (previousDevice != null)
            {
                list.Add(
                    new PartnerConnection(previousDevice.DisplayStationName, previousDevice.SystemTag, GetPreviousPortLabel(previousDevice, previousPort)));
            }

            return list;
        }

        /// <summary>
        /// Port A is always added first, then every other connector, and finally the side ports are
        /// announced as changed.
        /// </summary>
        public void InitializeAvailablePorts(IEnumerable<IDeviceViewModel<IDevicePortViewModel>> allAvailableDevices)
        {
            var identification = DeviceDtm.GetEtherCatParameters().EtherCATDeviceIdentity;
            var ports = DeviceDtm.GetConnectors();

            // Without a previous-port reference, port A is created with an empty partner list.
            var previousPort = identification?.PreviousPort;
            if (previousPort != null)
            {
                var inputPort = CreateInputPortForPreviousPort(allAvailableDevices, previousPort, ports);
                AddPort(inputPort);
            }
            else
            {
                var defaultPort = CreateDefaultInputPort();
                AddPort(defaultPort);
            }

            // Connector A is excluded here because it was already added as the input port.
            AddOwnPortsButNotPortA(ports.Where(x => x.Name != PortNameForA));
            // Side-port bindings must refresh because the detector's results depend on the
            // AvailablePorts that were just filled.
            this.FirePropertyChanged("TopPort");
            this.FirePropertyChanged("BottomPort");
            this.FirePropertyChanged("LeftPort");
            this.FirePropertyChanged("RightPort");
        }

        private EtherCatConfiguredPortViewModel CreateDefaultInputPort()
        {
            // Passing an empty list gives port A the default name and label "A"; a null station
            // name falls back to DisplayName.
            var identification = new EtherCatPortIdentification(CreatePortDataForPortA(new List<Ctk.EcCtk.SlaveDataPort>()), DisplayStationName ?? DisplayName, SystemTag, new List<PartnerConnection>());
            return new EtherCatConfiguredPortViewModel(TopologyServices, this, identification);
        }

        private EtherCatConfiguredPortViewModel CreateInputPortForPreviousPort(IEnumerable<IDeviceViewModel<IDevicePortViewModel>> allAvailableDevices, PreviousPort previousPort, IList<Ctk.EcCtk.SlaveDataPort> ports)
        {
            var partnerConnections = CreatePartnerConnections(previousPort, allAvailableDevices);
            // Uses the label of the device's own connector A when one exists.
            var identification = new EtherCatPortIdentification(CreatePortDataForPortA(ports), DisplayStationName ?? DisplayName, SystemTag,
                partnerConnections);

           return new EtherCatConfiguredPortViewModel(TopologyServices, this, identification);
        }

        private void SetIsAlwaysAvailable(bool value)
        {
            deviceIsAlwaysAvailable = value;
            FirePropertyChanged(() => IsAlwaysAvailable);
        }

        /// <summary>
        /// Explicit interface member that exposes the inherited TopologyEditorViewModel.
        /// </summary>
        ITopologyEditorViewModel IEtherCatConfiguredDeviceViewModel.TopologyEditorViewModel => TopologyEditorViewModel;
    }
}
