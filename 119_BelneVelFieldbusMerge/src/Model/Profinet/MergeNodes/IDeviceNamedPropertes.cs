/*
 * Device name properties whose LocalizedName attributes point to resource keys in the Profinet DTM
 * assembly, giving each one a display label.
 */
namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
    using Dtms.Common.Helpers;

    internal interface IDeviceNamedPropertes
    {
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "Topology_UI_NetworkSettings_DeviceName")]
        string DisplayStationName { get; }

        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "ProfinetDeviceSettings_PROFINET_EncodedName")]
        string StationName { get; }
    }
}
