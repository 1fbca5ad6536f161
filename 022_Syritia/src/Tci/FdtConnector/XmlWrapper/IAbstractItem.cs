using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// An element of a TCI invocation that a DTM is selected for.
    /// </summary>
    public interface IAbstractItem : IAbstractBaseElement
    {
        IAbstractItem Parent { get; set; }
        string Name { get; }
        IList<IDtmProxy> UsableDtmProxies { get; }
        IDtmProxy SelectedDtmProxy { get; set; }
        bool IsRequired { get; set; }
        string SystemTag { get; }
        bool IsSelected { get; }
        bool IsUsable { get; set; }
        ConfigurationStatus ConfigurationStatus { get; }
        int IndexOfSelectedEntry { get; set; }
    }
}
