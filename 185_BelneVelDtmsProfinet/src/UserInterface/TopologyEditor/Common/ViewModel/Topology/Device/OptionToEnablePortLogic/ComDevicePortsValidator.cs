using System.Collections.Generic;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.Device.OptionToEnablePortLogic
{
    /// <summary>
    /// Switches the ports of the communication device on or off as the controller's Ethernet switch
    /// option allows (<see cref="PortLogicProvider"/>).
    /// </summary>
    internal class ComDevicePortsValidator
    {
        private readonly IEnumerable<IProfinetCommunicationPortViewModel> ports;
        private readonly IOptionLogic optionLogic;

        public ComDevicePortsValidator(IEnumerable<IProfinetCommunicationPortViewModel> ports, IOptionLogic optionLogic)
        {
            this.ports = ports;
            this.optionLogic = optionLogic;
        }

        public void UpdatePortsIsEnabled()
        {
            foreach (var port in ports)
            {
                port.SetIsEnabled(optionLogic.CheckIsEnable(port.SubslotNumber));
            }
        }
    }
}
