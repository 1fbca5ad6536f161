/*
 * Declares a device item that also carries a settable sub-module list, a system tag string and a
 * module reference string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A module of a device.
    /// </summary>
    public interface IModuleItem : IAbstractDeviceItem
    {
        ISubModuleList SubModuleList { get; set; }
        string SystemTag { get; set; }
        string ModuleReference { get; set; }
    }
}
