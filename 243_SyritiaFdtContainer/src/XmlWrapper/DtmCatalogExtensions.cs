using System;
using System.Linq;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Looking up one device type of the DTM catalog.
    /// </summary>
    public static class DtmCatalogExtensions
    {
        /// <summary>
        /// The catalog's device type with the manufacturer, type and hardware revision (ignoring case); null when the
        /// catalog has none.
        /// </summary>
        public static IDtmProxy FindDevice(this IDtmCatalog catalog, string manufacturerId, string typeId, string hardwareRevision)
        {
            return catalog.FindDevices(manufacturerId, typeId).FirstOrDefault(dtmType =>
                dtmType.DeviceIdentifications.DeviceIdentificationList.Any(identification =>
                    string.Equals(identification.IdManufacturer?.Value, manufacturerId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(identification.IdTypeID?.Value, typeId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(identification.IdHardwareRevision?.Value, hardwareRevision, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
