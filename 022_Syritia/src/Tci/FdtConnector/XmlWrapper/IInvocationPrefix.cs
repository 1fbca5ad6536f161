using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The prefix of a tool invocation.
    /// </summary>
    public interface IInvocationPrefix : IAbstractBaseElement
    {
        string Name { get; set; }
    }
}
