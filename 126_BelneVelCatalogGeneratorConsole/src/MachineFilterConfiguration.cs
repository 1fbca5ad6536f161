/*
 * A single named machine filter entry, stored as a MachineFilter XML element with a Name attribute
 * and read from the configuration section given by SectionName.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.CatalogGeneratorConsole
{
    [XmlRoot("MachineFilter")]
    [DebuggerDisplay("{" + nameof(Name) + "}")]
    public class MachineFilterConfiguration : SyritiaComponentConfigurationListItem
    {
        public static string SectionName => "BelneVel.CatalogGeneratorConsole.MachineFilter";

        [XmlAttribute("Name")]
        public string Name { get; set; }
    }
}
