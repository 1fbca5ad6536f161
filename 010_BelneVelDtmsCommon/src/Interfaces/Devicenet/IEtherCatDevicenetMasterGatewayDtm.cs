namespace BelneVel.Dtms.Common.Interfaces.Devicenet
{
    using System.Collections.Generic;
    using BelneVel.Dtms.Common.Devicenet;

    /// <summary>
    /// An EtherCAT-to-DeviceNet master gateway DTM: its DeviceNet slaves by system tag.
    /// </summary>
    public interface IEtherCatDevicenetMasterGatewayDtm
    {
        /// <summary>
        /// The settings of the gateway's DeviceNet slaves by their system tags.
        /// </summary>
        Dictionary<string, DevicenetDeviceSetting> DeviceSettings { get; set; }
    }
}
