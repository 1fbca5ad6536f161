/*
 * Declares one writable application relation: its ArUid and ArUuid identifiers, block version,
 * device type, MulWrt flag and fast startup timeout, its properties, and arrays of alarm,
 * controller, device, submodule and AR parameters.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using System;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Ippnio1;

    public interface IApplicationRelation : IXmlWritable
    {
        #region Properties

        AlarmParameterRecord[] AlarmParameterRecords { get; set; }

        ApplicationRelationParameter[] ApplicationRelationParameters { get; set; }

        IApplicationRelationProperties ApplicationRelationProperties { get; set; }

        ushort ArUid { get; set; }

        Guid ArUuid { get; set; }

        ushort BlVers { get; set; }

        ControllerRecord[] ControllerRecords { get; set; }

        IDeviceParameter[] DeviceParameters { get; set; }

        uint FastStartupTimeOut { get; set; }

        bool MulWrt { get; set; }

        SubmoduleParameter[] SubmoduleParameters { get; set; }

        DeviceType Type { get; set; }

        #endregion
    }
}
