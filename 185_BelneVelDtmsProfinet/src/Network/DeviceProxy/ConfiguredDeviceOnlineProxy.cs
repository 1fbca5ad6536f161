/*
 * Pairs scanned online device information, passed to the base proxy, with a configured named
 * device DTM stored in ProfinetDevice.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.Network.DeviceProxy
{
    public sealed class ConfiguredDeviceOnlineProxy : DeviceOnlineProxy
    {
        public ConfiguredDeviceOnlineProxy(INamedDeviceDtm profinetDevice, ProfinetOnlineDeviceInformation onlineDeviceInfo) : base(onlineDeviceInfo)
        {
            ProfinetDevice = profinetDevice;
        }
    }
}
