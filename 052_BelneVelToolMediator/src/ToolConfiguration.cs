using System.Xml.Serialization;
using System.ComponentModel;
using Syritia.Components;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// Represents a single tool.
    /// </summary>
    [XmlRoot("Tool")]
    public class ToolConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// System name of the tool.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("System name of the tool.")]
        [Category("General")]
        public string SystemName
        {
            // Returns the stored value unchanged. An empty name is valid and is the default.
            get { return systemName; }
            set { systemName = value; }
        }
        /// <summary>
        /// Starts empty to match DefaultValue(""), so XmlSerializer leaves the attribute out until
        /// a name is set.
        /// </summary>
        string systemName = "";

        /// <summary>
        /// Name of the framework component that implements ITool.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the component that implements ITool.")]
        [Category("General")]
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }
        /// <summary>
        /// Starts empty to match DefaultValue(""), so an unset name is not written to the XML.
        /// </summary>
        string componentName = "";
    }
}
