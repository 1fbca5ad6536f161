/*
 * Exposes the device identifications as a list of identification entries.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IDeviceIdentifications
    {
        IList<IDeviceIdentification> DeviceIdentificationList { get; }
    }
}
