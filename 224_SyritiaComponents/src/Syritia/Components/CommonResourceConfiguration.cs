using System.Xml.Serialization;

namespace Syritia.Components
{
    /// <summary>
    /// One resource of the section "Syritia.SyritiaComponentFramework.CommonResources": the resource base name, its
    /// assembly and the system name by which "id@system" addresses it.
    /// </summary>
    [XmlRoot("CommonResource")]
    public class CommonResourceConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        public string AssemblyName { get; set; }

        [XmlAttribute, SyritiaConfigurationKey]
        public string ResourceName { get; set; }

        [XmlAttribute]
        public string SystemName { get; set; }
    }
}
