/*
 * Describes one configured action provider, read from an ActionProvider XML element whose Type
 * attribute names it.
 */
using System.Xml.Serialization;
using Syritia.Components;

namespace Landalia.Projector
{
    [XmlRoot("ActionProvider")]
    public class GeneratorActionProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        public const string ConfigurationSection = "Landalia.Projector.ActionProviders";

        [XmlAttribute("Type")]
        public string Type { get; set; }
    }
}
