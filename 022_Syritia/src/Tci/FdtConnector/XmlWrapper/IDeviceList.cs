using System.Collections.Generic;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The devices of a TCI subsystem.
    /// </summary>
    public interface IDeviceList : IAbstractBaseElement
    {
        IList<IDeviceItem> DeviceItems { get; }
    }
}
