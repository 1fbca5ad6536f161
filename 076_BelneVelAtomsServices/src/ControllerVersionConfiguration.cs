/*
 * Describes one XML configuration entry that maps a controller type, held in the KrcType attribute
 * and used as the configuration key, to a comma-separated list of suggested firmware versions.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.AtomsServices
{
    [XmlRoot("SuggestedVersion")]
    public class ControllerVersionConfiguration : SyritiaComponentConfigurationListItem
    {
        public static string SectionName = "BelneVel.DeviceController.SuggestedVersions";
        [SyritiaConfigurationKey][XmlAttribute]
        public string KrcType { get; set; }
        [XmlAttribute, DefaultValue("8.3.0")]
        public string SuggestedVersions { get; set; }

        public override string ToString()
        {
            return string.Format("{0} : {1}", KrcType, SuggestedVersions);
        }
    }
}
