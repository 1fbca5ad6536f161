namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.Device.OptionToEnablePortLogic
{
    /// <summary>
    /// Controller without an Ethernet switch option: only port-003 of the communication device may be used.
    /// </summary>
    internal class BasicPortLogic : IOptionLogic
    {
        public bool CheckIsEnable(int subSlotNr)
        {
            var portNumber = subSlotNr & 0xFF;
            return portNumber == 3;
        }
    }
}
