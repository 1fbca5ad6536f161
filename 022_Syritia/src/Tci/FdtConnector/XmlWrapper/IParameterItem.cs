/*
 * Declares a base element that carries one name and one value, both plain settable strings.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A name/value pair.
    /// </summary>
    public interface IParameterItem : IAbstractBaseElement
    {
        string Name { get; set; }
        string Value { get; set; }
    }
}
