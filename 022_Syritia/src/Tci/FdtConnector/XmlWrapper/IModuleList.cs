using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The modules of a device.
    /// </summary>
    public interface IModuleList : IAbstractBaseElement
    {
        IList<IModuleItem> ModulItems { get; }
    }
}
