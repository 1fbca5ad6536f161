using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The device type a DTM's parameter document names: its manufacturer and device type ids where given.
    /// </summary>
    public class DtmDeviceTypeParameters
    {
        public DtmDeviceTypeParameters(DtmDeviceType deviceType)
        {
            this.ManufacturerId = deviceType != null && deviceType.manufacturerIdSpecified ? deviceType.manufacturerId : null;
            this.DeviceTypeId = deviceType != null && deviceType.deviceTypeIdSpecified ? deviceType.deviceTypeId : null;
        }

        /// <summary>The manufacturer id; null when the document gives none.</summary>
        public uint? ManufacturerId { get; }

        /// <summary>The device type id; null when the document gives none.</summary>
        public uint? DeviceTypeId { get; }
    }
}
