using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A named optional feature.
    /// </summary>
    public interface IOptionalFeature : IAbstractBaseElement
    {
        string Name { get; set; }
    }
}
