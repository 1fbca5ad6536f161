/*
 * Declares a base element that exposes parameters in two shapes: a list of name/value items and a
 * dictionary from a string key to a collection of strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A list of name/value pairs.
    /// </summary>
    public interface IParameterList : IAbstractBaseElement
    {
        IList<IParameterItem> ParameterItems { get; }
        IDictionary<string, StringCollection> ParameterHashTable { get; }
    }
}
