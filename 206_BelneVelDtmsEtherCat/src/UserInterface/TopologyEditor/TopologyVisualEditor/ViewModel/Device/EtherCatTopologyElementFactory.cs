/*
 * Creates the EtherCAT-specific station names and device view models used by the topology editor.
 * For configured devices it builds a port detector from the physics string in the device identity
 * and computes the port positions before constructing the view model. A physics string starting
 * with "K" selects EtherCatConfiguredEBusDeviceViewModel; any other string yields the standard
 * EtherCatConfiguredDeviceViewModel.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device
{
    public class EtherCatTopologyElementFactory : ITopologyElementFactory
    {
        public ITopologyNameOfStation CreateNameOfStation(string name)
        {
            return new EtherCatNameOfStation(name);
        }

        public CommunicationDeviceViewModel CreateCommunicationDeviceViewModel(INamedDeviceDtm communicationDtm, ITopologyEditorViewModel topologyEditorViewModel)
        {
            return new EtherCatCommunicationDeviceViewModel(communicationDtm, topologyEditorViewModel);
        }

        public ConfiguredDeviceViewModel CreateConfiguredDeviceViewModel(INamedDeviceDtm communicationDtm, ITopologyEditorViewModel topologyEditorViewModel)
        {
            IPortDetector portDetector = new PortDetector(communicationDtm.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.physics);
            // Positions must be calculated before the view model exists, because the side-port
            // properties query the detector whenever they are read.
            portDetector.CalcPortPositionDict();
            if (communicationDtm.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.physics.StartsWith("K"))
            {
                return new EtherCatConfiguredEBusDeviceViewModel(communicationDtm, topologyEditorViewModel, portDetector);
            }
            return new EtherCatConfiguredDeviceViewModel(communicationDtm, topologyEditorViewModel, portDetector);
        }
    }
}
