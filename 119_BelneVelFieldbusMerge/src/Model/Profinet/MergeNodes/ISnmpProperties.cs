/*
 * SNMP password property, tagged with a resource key for its localized label.
 */
namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
    using Dtms.Common.Helpers;

    internal interface ISnmpProperties
    {
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetDeviceSettings_PROFINET_SNMPPassword")]
        string SnmpPassword { get; }
    }
}
