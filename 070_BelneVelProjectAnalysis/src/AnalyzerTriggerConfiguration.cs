/*
 * Configuration list item describing one analyzer trigger by Name, Type and Component, together
 * with the section name used for the trigger list.
 */
using System.Configuration;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.ProjectAnalysis
{
    [XmlRoot("Trigger")]
    public class AnalyzerTriggerConfiguration : SyritiaComponentConfigurationListItem
    {
        public const string SectionName = "BelneVel.ProjectAnalysis.Triggers";

        /// <summary>
        /// Name is marked as both required and the key of the configuration list.
        /// </summary>
        [ConfigurationProperty("Name", IsRequired = true, IsKey = true), XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("Component")]
        public string Component { get; set; }
    }
}
