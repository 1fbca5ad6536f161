/*
 * Reads the text of the Uri and Value children of a property element. Either getter returns null
 * when its child is missing.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.PropertiesXml
{
    internal class PropertyElement
    {
        private readonly XElement element;
        public PropertyElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        public string Uri => this.element.Element("Uri")?.Value;

        public string Value => this.element.Element("Value")?.Value;
    }
}
