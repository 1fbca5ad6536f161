using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A subsystem (bus) of a TCI invocation with its devices.
    /// </summary>
    public interface ISubSystemItem : IAbstractItem
    {
        IDeviceList DeviceList { get; }
        string Id { get; }
        string BusCategory { get; }
        bool UseCommunicationServer { get; set; }
        string BusAddress { get; set; }
        void ReadInstanceFromXml(string schemaVersion, XmlReader xmlReader);
    }
}
