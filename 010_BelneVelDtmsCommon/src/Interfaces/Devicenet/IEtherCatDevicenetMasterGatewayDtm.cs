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
    }
}
