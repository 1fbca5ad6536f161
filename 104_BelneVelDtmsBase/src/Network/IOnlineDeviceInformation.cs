using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace BelneVel.Dtms.Base.Network
{
    /// <summary>
    /// Represents the device information of an online device
    /// </summary>
    public interface IOnlineDeviceInformation
    {
        /// <summary>
        /// Gets the station name of the device.
        /// </summary>
        /// <value>
        /// The station name.
        /// </value>
        ITopologyNameOfStation NameOfStation { get; }

        /// <summary>
        /// Gets the type of the station.
        /// </summary>
        /// <value>
        /// The type of the station.
        /// </value>
        /// <remarks>This is the human-readable version of our device dtm</remarks>
        string TypeOfStation { get; }

        /// <summary>
        /// Gets the device roles
        /// </summary>
        /// <value>
        /// The roles. See <see cref="DeviceRole"/>.
        /// </value>
        ISet<DeviceRole> Roles { get; }

        /// <summary>
        /// Gets the IP address.
        /// </summary>
        /// <value>
        /// The IP address.
        /// </value>
        IPAddress IPAddress { get; }

        /// <summary>
        /// Gets the MAC address.
        /// </summary>
        /// <value>
        /// The MAC address.
        /// </value>
        PhysicalAddress PhysicalAddress { get; }
    }
}
