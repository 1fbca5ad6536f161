using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The entry points of a tool description.
    /// </summary>
    public interface IEntryPoints : IAbstractBaseElement
    {
        IList<IEntryPoint> EntryPointList { get; }
    }
}
