namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Represents a port of a device that has a terminal connection to one or more other devices.
    /// </summary>
    public interface ITopologyPort
    {
        /// <summary>
        /// Gets the others devices connections.
        /// </summary>
        ITopologyConnection[] Connections { get; set; }

        /// <summary>
        /// Gets the ID of this port.
        /// </summary>
        string PortID { get; set; }
    }
}
