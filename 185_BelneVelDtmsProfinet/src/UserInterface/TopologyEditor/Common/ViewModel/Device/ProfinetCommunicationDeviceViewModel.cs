using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Profinet.Xml.Gsdml;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    /// <summary>
    ///     Device view model with profinet topology properties.
    /// </summary>
    public class ProfinetCommunicationDeviceViewModel : CommunicationDeviceViewModel
    {
        private readonly INamedDeviceDtm deviceDtm;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="deviceDtm">Super ctor parameter.</param>
        /// <param name="topologyEditorViewModel">Super ctor parameter.</param>
        public ProfinetCommunicationDeviceViewModel( INamedDeviceDtm deviceDtm, ITopologyEditorViewModel topologyEditorViewModel ) : base( new ProfinetTopologyServices(), deviceDtm, topologyEditorViewModel )
        {
            // Stored before the ports are built because GetCommunicationPortViewModel reads the
            // controller type.
            this.deviceDtm = deviceDtm;

            // Calls an overridable method from the constructor; it is sealed here so no subclass
            // runs before its own fields are set.
            foreach ( var port in GetCommunicationPortViewModel() )
            {
                AddPort( port );
            }
        }
        
        /// <summary>
        ///     Gets the PortViewModels which are available for connecting to other ports.
        /// </summary>
        /// <remarks>
        ///     Profinet represents a device as Sub-Slot, so there might be multiple communication ports on a device.
        ///     Calling this function and linking with those ports will link with the device lower slot number.
        ///     e.g. linking to person sensor device will link with port 3.2 (30.0 in HMI), not port 3.1 (0x8001).
        /// </remarks>
        protected sealed override IEnumerable<DevicePortViewModel> GetCommunicationPortViewModel()
        {
            var communicationPortNames = new List<DevicePortViewModel>();
            // One virtual port per port subslot number listed in the GSDML, named against
            // interface subslot 32768.
            foreach ( var properSubSlotNumber in GsdmlProxy.PortSubmoduleSubSlotNumbers )
            {
                var portName = ( (IProfinetPortNameTransformer)(object)TopologyServices.PortNameTransformer ).ToPortName( (ushort) properSubSlotNumber, 32768 );
                communicationPortNames.Add( new ProfinetVirtualPortViewModel( TopologyServices, this, portName ) );
            }

            // SystemUnit uses to DAP port. Only a bug occured before ValueAdd 3.0
            bool deviceTypeIsSystemUnit = Regex.Replace( deviceDtm.ControllerType.ToLower(), @"\s+", "" ).Contains( "krc5" );
            // Devices whose controller type contains "krc5", ignoring case and whitespace, expose
            // every port; e.g. "KR C5" becomes "krc5".
            if ( deviceTypeIsSystemUnit )
            {
                return communicationPortNames;
            }

            // Other devices expose only the first port; First throws if the GSDML lists no port
            // subslots.
            return new List< DevicePortViewModel >
            {
                communicationPortNames.First()
            };
        }
    }
}
