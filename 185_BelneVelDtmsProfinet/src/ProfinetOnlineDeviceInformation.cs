/*
 * Mutable holder for a device's identifiers, station name and type, roles, and IPv4 settings,
 * exposed as IOnlineDeviceInformation. No value is checked or derived: each property stays null or
 * 0 until a caller assigns it.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet
{
    public class ProfinetOnlineDeviceInformation : IOnlineDeviceInformation
    {
        #region IOnlineDeviceInformation

        public ushort DeviceId { get; set; }

        public IPAddress Gateway { get; set; }

        public IPAddress IPAddress { get; set; }

        public ushort ManufacturerId { get; set; }

        public ITopologyNameOfStation NameOfStation { get; set; }

        public PhysicalAddress PhysicalAddress { get; set; }

        /// <summary>
        /// Roles is null, not empty, until it is assigned.
        /// </summary>
        public ISet<DeviceRole> Roles { get; set; }

        public IPAddress SubnetMask { get; set; }

        public string TypeOfStation { get; set; }

        #endregion

    }
}
