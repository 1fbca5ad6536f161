/*
 * Master bus cycle time and bus timeout values, each tagged with a resource key for its localized
 * display name.
 */
namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
    using Dtms.Common.Helpers;

    internal interface IProfinetConfigurationController
    {
        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "BusCycleTime2")]
        uint MasterBusCycleTime { get; }

        [LocalizedName("BelneVel.Dtms.Profinet.dll", "ProfinetWrapperDtmResources", "BusTimeout")]
        uint MasterBusTimeout { get; }
    }
}
