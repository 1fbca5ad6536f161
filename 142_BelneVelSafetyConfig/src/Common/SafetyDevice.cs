using System;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions.Model;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// One device of the safety network: its description, its safety ID and the flags written for
    /// it into the safety device file.
    /// </summary>
    public class SafetyDevice
    {
        public SafetyDevice(string name, Guid deviceGuid, DeviceDescription description)
        {
            this.Name = name ?? string.Empty;
            this.DeviceGuid = deviceGuid;
            this.Description = description;
        }

        public string Name { get; }

        public Guid DeviceGuid { get; }

        public DeviceDescription Description { get; }

        public uint SafetyId { get; set; }

        /// <summary>
        /// True when the controller's safety ID goes into the high byte of this device's ID.
        /// </summary>
        public bool AddControllerId { get; set; }

        /// <summary>
        /// The bus configuration of a device found in a user bus configuration, else null.
        /// </summary>
        public BusConfigDeviceData BusConfigData { get; set; }

        public uint SafeDevLocation { get; set; }

        public DeviceType Type { get; set; }

        public bool Connected { get; set; }

        public bool EmergencyStop { get; set; }

        public bool OperatorSafety { get; set; }

        public bool RoboTeam { get; set; }

        public bool RoboTeamMaster { get; set; }

        public bool IsSafeDevice => this.Description != null && this.Description.IsSafeDevice;

        public override string ToString()
        {
            return this.Name;
        }
    }
}
