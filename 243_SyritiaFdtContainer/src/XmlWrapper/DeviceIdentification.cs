/*
 * Holds a device type's manufacturer id, type id and hardware revision, each wrapped as an
 * identification value. The two-argument constructor passes a null hardware revision.
 */
using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The manufacturer and type id of a device type.
    /// </summary>
    [Serializable]
    public class DeviceIdentification : IDeviceIdentification
    {
        public DeviceIdentification(string manufacturerId, string typeId)
            : this(manufacturerId, typeId, null)
        {
        }

        public DeviceIdentification(string manufacturerId, string typeId, string hardwareRevision)
        {
            this.IdManufacturer = new IdentificationValue(manufacturerId);
            this.IdTypeID = new IdentificationValue(typeId);
            // A null revision still gets a wrapper, so IdHardwareRevision itself is never null,
            // only its Value.
            this.IdHardwareRevision = new IdentificationValue(hardwareRevision);
        }

        public IIdentificationValue IdManufacturer { get; }

        public IIdentificationValue IdTypeID { get; }

        public IIdentificationValue IdHardwareRevision { get; }
    }
}
