using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A user defined bus of a DTM's parameter document; for a Profinet device its device list.
    /// </summary>
    public class UserDefinedBusParameters
    {
        public UserDefinedBusParameters(UserDefinedBus userDefinedBus)
        {
            this.ProfinetDeviceList = userDefinedBus.pnio_DeviceList == null ? null : new ProfinetDeviceListParameters(userDefinedBus.pnio_DeviceList);
        }

        /// <summary>
        /// The Profinet device list; null when the bus is no Profinet bus.
        /// </summary>
        public ProfinetDeviceListParameters ProfinetDeviceList { get; }

        /// <summary>
        /// The INTERBUS address of the device; null, as the parameter documents of the DTMs here hold none.
        /// </summary>
        public InterbusAddressParameters InterbusAddress { get; }
    }
}
