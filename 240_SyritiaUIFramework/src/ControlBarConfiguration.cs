using System.Windows.Forms;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// One control bar of the section "Syritia.UIFramework.ControlBars": its name, the type of its control, its
    /// caption and where it is docked.
    /// </summary>
    [XmlRoot("ControlBar")]
    public class ControlBarConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute, SyritiaConfigurationKey]
        public string SystemName { get; set; }

        /// <summary>
        /// Gets or sets the assembly-qualified type of the control (an <see cref="IControlBarControl"/>).
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public string Caption { get; set; }

        [XmlAttribute]
        public DockStyle DefaultDockStyle { get; set; } = DockStyle.Left;
    }
}
