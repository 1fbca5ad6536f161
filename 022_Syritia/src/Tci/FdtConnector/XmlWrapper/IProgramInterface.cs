using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The program interface of a tool description.
    /// </summary>
    public interface IProgramInterface : IAbstractBaseElement
    {
        IDocumentInfo DocumentInfo { get; }
        IGeneralPid General { get; }
        IConformanceClass ConformanceClass { get; }
        IEntryPoints EntryPoints { get; set; }
    }
}
