using System.Xml.Serialization;

namespace Syritia.Components
{
    /// <summary>
    /// One component of the section "Syritia.SyritiaComponentFramework.Components": its name and its
    /// assembly-qualified type.
    /// </summary>
    [XmlRoot("Component")]
    public class ComponentReferenceConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute, SyritiaConfigurationKey]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets whether the component is created on its first request instead of at start.
        /// </summary>
        [XmlAttribute]
        public bool LoadOnDemand { get; set; }
    }
}
