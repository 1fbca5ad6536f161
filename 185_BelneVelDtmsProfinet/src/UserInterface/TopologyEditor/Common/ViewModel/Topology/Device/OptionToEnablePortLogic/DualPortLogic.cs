namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.Device.OptionToEnablePortLogic
{
    /// <summary>
    /// Dual-port Ethernet switch option: port-003 and port-004 may be used.
    /// </summary>
    internal class DualPortLogic : IOptionLogic
    {
        public bool CheckIsEnable(int subSlotNr)
        {
            var portNumber = subSlotNr & 0xFF;
            return portNumber == 3 || portNumber == 4;
        }
    }
}
