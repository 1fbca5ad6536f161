namespace BelneVel.Dtms.Common.Interfaces.Devicenet
{
    using System.Collections.Generic;
    using BelneVel.Dtms.Common.Devicenet;

    /// <summary>
    /// An EtherCAT-to-DeviceNet master gateway DTM: its DeviceNet slaves by system tag.
    /// </summary>
    public interface IEtherCatDevicenetMasterGatewayDtm
    {
        Dictionary<string, DevicenetDeviceSetting> DeviceSettings { get; set; }
using BelneVel.Dtms.Common.Devicenet;

namespace BelneVel.Dtms.Common.Interfaces.Devicenet
{
    /// <summary>
    /// The members of the EtherCAT DeviceNet master gateway DTM that other components use.
    /// </summary>
    public interface IEtherCatDevicenetMasterGatewayDtm
    {
        /// <summary>
        /// The settings of the gateway's DeviceNet slaves by their system tags.
        /// </summary>
        System.Collections.Generic.Dictionary<string, DevicenetDeviceSetting> DeviceSettings { get; }
    }
}
