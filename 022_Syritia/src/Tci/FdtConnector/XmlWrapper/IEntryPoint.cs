using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// An entry point of a tool description with its info texts.
    /// </summary>
    public interface IEntryPoint : IAbstractBaseElement
    {
        IList<IInfoText> InfoTextList { get; }
        string Id { get; set; }
    }
}
