namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Represents a connection to a partner in a topology.
    /// </summary>
    public interface ITopologyConnection
    {
        /// <summary>
        /// Gets the STATION name of the partner, that is usefull for determination hardware config.
        /// </summary>
        ITopologyNameOfStation TopologyNameOfStation { get; }

        /// <summary>
        /// Gets the ID of the port, that is usefull for determination hardware config.
        /// </summary>
        string PortID { get; }
    }
}
