using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The general part of a tool's PID file.
    /// </summary>
    public interface IGeneralPid : IAbstractBaseElement
    {
        IList<IToolDescription> ToolDescriptions { get; }
        IInvocationPrefix InvocationPrefix { get; set; }
        string VendorName { get; set; }
    }
}
