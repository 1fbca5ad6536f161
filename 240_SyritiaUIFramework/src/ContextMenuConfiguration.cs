using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// One named context menu of the section "Syritia.UIFramework.ContextMenus": its name and the commands it lists,
    /// in their order ("-" gives a separator).
    /// </summary>
    [XmlRoot("ContextMenu")]
    public class ContextMenuConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute, SyritiaConfigurationKey]
        public string Name { get; set; }

        [XmlElement("MenuItem")]
        public ContextMenuItemConfiguration[] Items { get; set; }
    }
}
