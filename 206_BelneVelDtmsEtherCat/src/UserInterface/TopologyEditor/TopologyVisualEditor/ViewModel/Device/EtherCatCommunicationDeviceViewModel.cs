/*
 * Presents one communication device in the EtherCAT topology editor, built from a device DTM with
 * a single configured port. The constructor adds that port and sets a fixed display station name.
 * It derives the station name from DisplayName through the element factory, and copies the
 * clock-master flag when the DTM offers it. The layout members put that port on the bottom side
 * and leave the other three sides empty.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.EtherCat.LayoutCalculator;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device
{
    public sealed class EtherCatCommunicationDeviceViewModel : CommunicationDeviceViewModel, IEtherCatDeviceViewModelForUi
    {
        private string displayStationName;

        public EtherCatCommunicationDeviceViewModel([NotNull] INamedDeviceDtm deviceDtm, [NotNull] ITopologyEditorViewModel topologyEditorViewModel)
            : base(new EtherCatTopologyServices(), deviceDtm, topologyEditorViewModel)
        {
            // Uses the override below, which always yields exactly one port, so First never meets
            // an empty sequence.
            AddPort(GetCommunicationPortViewModel().First());

            DisplayStationName = "KR C";

            StationName = TopologyServices.ElementFactory.CreateNameOfStation(DisplayName);

            // For any other DTM type, IsReferenceClock keeps its default of false.
            if (deviceDtm is IEtherCatCommunicationDtm etherCatCommunicationDtm)
            {
                IsReferenceClock = etherCatCommunicationDtm.IsClockMaster;
            }
        }

        public bool IsReferenceClock { get; }

        protected override IEnumerable<DevicePortViewModel> GetCommunicationPortViewModel()
        {
            // The single port is labelled "B" and starts with an empty partner connection list.
            var portIdentification = new EtherCatPortIdentification(new PortData("B"), DisplayName, SystemTag, new List<Common.Xml.FDTProfinetIOParameterSchema.PartnerConnection>());

            return new List<DevicePortViewModel>() { new EtherCatConfiguredPortViewModel(TopologyServices, this, portIdentification) };
        }

        public override string DisplayStationName
        {
            get => displayStationName;
            set
            {
                displayStationName = value;
                // Raised on every assignment, even when the new value equals the old one.
                FirePropertyChanged(() => DisplayStationName);
            }
        }

        public int ImageHeight => 20;

        public int ImageWidth => 50;

        public SolidColorBrush BackgroundColor => new SolidColorBrush(Colors.LightBlue);

        public IDevicePortVmForUi TopPort => new DevicePortVmForUi(null, PinDirection.Top);

        /// <summary>
        /// Only this side carries a port: the first available port, or null when there is none.
        /// Each read builds a new wrapper.
        /// </summary>
        public IDevicePortVmForUi BottomPort => new DevicePortVmForUi(AvailablePorts.FirstOrDefault(), PinDirection.Bottom);

        public IDevicePortVmForUi LeftPort => new DevicePortVmForUi(null, PinDirection.Left);

        public IDevicePortVmForUi RightPort => new DevicePortVmForUi(null, PinDirection.Right);

        public PinDirection GetPinDirectionForPort(IDevicePortViewModel port)
        {
            // Every port maps to the bottom side, whatever is passed, which matches BottomPort
            // being the only side with a port.
            return PinDirection.Bottom;
        }
    }
}
