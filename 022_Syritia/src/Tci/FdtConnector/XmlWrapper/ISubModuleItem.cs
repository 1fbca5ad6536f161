using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A submodule of a module.
    /// </summary>
    public interface ISubModuleItem : IAbstractDeviceItem
    {
        string SystemTag { get; set; }
        string SubmoduleReference { get; set; }
    }
}
