using System.Collections.ObjectModel;
using System.Linq;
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
            this.Devices = (deviceList.Device ?? new Device[0]).Select(d => (IProfinetDevice)new ProfinetDeviceParameters(d)).ToList().AsReadOnly();
        }

        public ProfinetNetworkParameters Network { get; }

        /// <summary>
        /// The devices of the list.
        /// </summary>
        public ReadOnlyCollection<IProfinetDevice> Devices { get; }
    }
}
