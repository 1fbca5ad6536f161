/*
 * Extension helpers that pull EtherCAT settings out of a device DTM's parameter tree. The
 * validation providers use them.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public static class NamedDeviceDtmExtension
    {
        /// <summary>
        /// True only when EtherCAT parameters exist, have a DistributedClock, and its
        /// referenceClock flag is set.
        /// </summary>
        public static bool IsReferenceClock(this INamedDeviceDtm device) => device.GetEtherCatParameters()?.DistributedClock != null && device.GetEtherCatParameters().DistributedClock.referenceClock;

        /// <summary>
        /// Reads the first BusInformation entry only. From that entry on, any missing level returns
        /// null instead of throwing.
        /// </summary>
        public static FDTEtherCATParameterSchema.EtherCATDeviceIdentity GetEtherCatDeviceIdentity(this INamedDeviceDtm device) =>
            device
                .Parameters
                .DtmDevice
                .BusInformation[0]
                ?.UserDefinedBus
                ?.ecat_EtherCAT
                ?.EtherCATDeviceIdentity;

        public static FDTEtherCATParameterSchema.PreviousPort GetEtherCatIdentityPreviousPort(this INamedDeviceDtm device) => device.GetEtherCatDeviceIdentity()?.PreviousPort;
    }
}
