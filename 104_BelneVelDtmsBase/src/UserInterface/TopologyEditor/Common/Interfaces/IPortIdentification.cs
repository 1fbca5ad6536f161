using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// This interface describes a few properties with the port identification of the network protocol.
    /// Additionally it is possible to store the current partner connection(s).
    /// </summary>
    public interface IPortIdentification : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the partner connection(s).
        /// </summary>
        List<PartnerConnection> PartnerConnections { get; set; }

        /// <summary>
        /// Gets the full name of the port. (read-only)
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets the name of the port. (read-only)
        /// </summary>
        string PortName { get; }

        /// <summary>
        /// Updates the full name.
        /// </summary>
        /// <param name="topologyServices">The topology services.</param>
        /// <param name="stationName">STATION name to use for converting the portID into a VISIBLE name</param>
        void UpdateFullName(ITopologyServices topologyServices, ITopologyNameOfStation stationName);
    }
}
