using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The submodules of a module.
    /// </summary>
    public interface ISubModuleList : IAbstractBaseElement
    {
        IList<ISubModuleItem> SubModulItems { get; }
    }
}
