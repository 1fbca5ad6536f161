using System.Xml.Serialization;

namespace Syritia.UIFramework
{
    /// <summary>
    /// An item of a configured context menu: the command it runs ("-" for a separator).
    /// </summary>
    public class ContextMenuItemConfiguration
    {
        [XmlAttribute]
        public string Command { get; set; }
    }
}
