using System.Xml.Serialization;
using System.ComponentModel;
using Syritia.Components;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// Holds the settings shared by the tools.
    /// </summary>
    [XmlRoot("ToolSettings")]
    public class ToolSettingsConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The MULTIPROG template that was selected for a new MULTIPROG project.
        /// </summary>
        [XmlAttribute("LastMPTemplate")]
        [DefaultValue("")]
        [Description("The MULTIPROG template that was selected for a new MULTIPROG project")]
        [Category("General")]
        public string LastMPTemplate
        {
            get { return lastMPTemplate; }
            set { lastMPTemplate = value; }
        }
        /// <summary>
        /// Starts as string.Empty to match DefaultValue(""), so XmlSerializer writes LastMPTemplate
        /// only after a template has been stored.
        /// </summary>
        string lastMPTemplate = string.Empty;
    }
}
