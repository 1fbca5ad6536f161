namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.Device.OptionToEnablePortLogic
{
    /// <summary>
    /// Quad-port Ethernet switch option (or firmware 8.7.1): port-001 to port-004 may be used.
    /// </summary>
    internal class QuadPortLogic : IOptionLogic
    {
        public bool CheckIsEnable(int subSlotNr)
        {
            var portNumber = subSlotNr & 0xFF;
            return portNumber >= 1 && portNumber <= 4;
        }
    }
}
