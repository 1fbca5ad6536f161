using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The subsystems of a TCI invocation.
    /// </summary>
    public interface ISubSystemList : IAbstractBaseElement
    {
        IList<ISubSystemItem> SubSystemItems { get; }
    }
}
