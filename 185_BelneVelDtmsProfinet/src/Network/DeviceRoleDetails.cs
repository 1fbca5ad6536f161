/*
 * Decodes the role byte of a DCP DeviceRole block into four flags and turns them into a set of
 * DeviceRole values. DcpClient builds one from byte 6 of the block when filling in scanned device
 * information.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Ethernet;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;

namespace BelneVel.Dtms.Profinet.Network
{
    [PublicAPI("DeviceRolesDetails")]
    public class DeviceRoleDetails
    {
        public DeviceRoleDetails(byte deviceRoleDetails)
        {
            // Only the low four bits are read; higher bits are ignored.
            IODevice = (deviceRoleDetails & 0x01) != 0;
            IOController = (deviceRoleDetails & 0x02) != 0;
            IOMultiDevice = (deviceRoleDetails & 0x04) != 0;
            IOSupervisor = (deviceRoleDetails & 0x08) != 0;
        }

        [PublicAPI("PNIO Controller")]
        public bool IOController { get; }
        [PublicAPI("PNIO Device")]
        public bool IODevice { get; }
        [PublicAPI("PNIO MultiDevice")]
        public bool IOMultiDevice { get; }
        [PublicAPI("PNIO Supervisor")]
        public bool IOSupervisor { get; }

        /// <summary>
        /// Determine PNIO DeviceRoles from the DeviceRoleDetails of the Profinet Device.
        /// </summary>
        /// <returns>If no Role could be determined, it returns NoneUndefined.</returns>
        public ISet<Base.Network.DeviceRole> GetDeviceRoles()
        {
            // For example, 0x03 gives IO_Device and IO_Controller, while 0x00 or 0xF0 gives only
            // None_Undefined, so the returned set is never empty.
            var deviceRoles = new HashSet<Base.Network.DeviceRole>();
            if (IODevice)
            {
                deviceRoles.Add(Base.Network.DeviceRole.IO_Device);
            }
            if (IOController)
            {
                deviceRoles.Add(Base.Network.DeviceRole.IO_Controller);
            }
            if (IOMultiDevice)
            {
                deviceRoles.Add(Base.Network.DeviceRole.IO_MultiDevice);
            }
            if (IOSupervisor)
            {
                deviceRoles.Add(Base.Network.DeviceRole.IO_Supervisor);
            }
            if (!deviceRoles.Any())
            {
                deviceRoles.Add(Base.Network.DeviceRole.None_Undefined);
            }
            return deviceRoles;
        }
        
    }
}
