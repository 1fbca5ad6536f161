/*
 * Wraps one Supply element, reads its Capacity and ConfigFile attributes, and builds a new element
 * in one of two layouts chosen by schema version.
 */
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    using Tools;

    internal class SupplyElement
    {
        private readonly XElement element;

        public SupplyElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public double Capacity
        {
            // Passes -1d as the default argument for the Capacity read.
            get => element.GetAttributeValue("Capacity", -1d);
            set => element.SetAttributeValue("Capacity", value);
        }

        public string ConfigFile
        {
            // The element's text is passed as the ConfigFile default, which matches the schema "1"
            // layout where the file name is the element content.
            get => element.GetAttributeValue("ConfigFile", Value);
            set => element.SetAttributeValue("ConfigFile", value);
        }

        public string Value => element.Value;

        public XElement ToXElement(string schemaVersion)
        {
            // Only the exact string "1" selects the text layout, for example
            // <Supply>a.xml</Supply>. Any other value, including null, writes Capacity and
            // ConfigFile as attributes.
            if (schemaVersion == "1")
            {
                return new XElement("Supply", ConfigFile);
            }
            else
            {
                return new XElement("Supply", new XAttribute("Capacity", Capacity), new XAttribute("ConfigFile", ConfigFile));
            }
        }
    }
}
