using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The description of a tool called through TCI.
    /// </summary>
    public interface IToolDescription : IAbstractBaseElement
    {
        string XmlLang { get; set; }
        string ToolName { get; set; }
        string ToolDescriptionValue { get; set; }
    }
}
