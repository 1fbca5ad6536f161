using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A text of a given language.
    /// </summary>
    public interface IInfoText : IAbstractBaseElement
    {
        string XmlLang { get; set; }
        string EntryPointName { get; set; }
        string EntryPointDescription { get; set; }
    }
}
