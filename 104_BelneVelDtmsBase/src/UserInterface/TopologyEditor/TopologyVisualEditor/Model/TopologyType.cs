namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model
{
    public enum TopologyType
    {
        /// <summary>
        /// represents a EtherCAT network topology
        /// </summary>
        EtherCat,

        /// <summary>
        /// represents a Profinet network topology
        /// </summary>
        Profinet,

        /// <summary>
        /// the other version's name of the Profinet (Ethernet) network topology
        /// </summary>
        Ethernet = Profinet
    }
}
