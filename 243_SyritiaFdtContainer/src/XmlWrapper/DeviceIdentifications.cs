/*
 * Serializable holder of a list of device identifications; the list is stored as given, so the
 * caller and this object share it.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class DeviceIdentifications : IDeviceIdentifications
    {
        public DeviceIdentifications(IList<IDeviceIdentification> deviceIdentifications)
        {
            this.DeviceIdentificationList = deviceIdentifications;
        }

        public IList<IDeviceIdentification> DeviceIdentificationList { get; }
    }
}
