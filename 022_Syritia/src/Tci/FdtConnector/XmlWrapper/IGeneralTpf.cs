/*
 * Describes the general section of a TCI project file as readable and writable string settings,
 * such as language, entry point, bus category, PLC name and id, and schema path. It also exposes a
 * read-only subsystem item that implementers supply.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The general part of a TCI project file (TPF).
    /// </summary>
    public interface IGeneralTpf : IAbstractBaseElement
    {
        string CurrentLanguage { get; set; }
        string SelectedEntryPoint { get; set; }
        string BusCategory { get; set; }
        string CommServerProgId { get; set; }
        string ProjectRelatedPath { get; set; }
        string PlcName { get; set; }
        string PlcId { get; set; }
        string SchemaPath { get; set; }
        string DisplayNameES { get; set; }
        ISubSystemItem SubSystemItem { get; }
    }
}
