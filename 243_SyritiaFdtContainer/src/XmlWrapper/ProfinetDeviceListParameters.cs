using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The Profinet device list of a user defined bus: the device's network settings.
    /// </summary>
    public class ProfinetDeviceListParameters
    {
        public ProfinetDeviceListParameters(DeviceList deviceList)
        {
            this.Network = deviceList.Network == null ? null : new ProfinetNetworkParameters(deviceList.Network);
        }

        public ProfinetNetworkParameters Network { get; }
    }
}
