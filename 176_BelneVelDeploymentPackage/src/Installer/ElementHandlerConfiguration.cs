namespace BelneVel.DeploymentPackage.Installer
{
    using System.ComponentModel;
    using System.Configuration;
    using System.Xml.Serialization;

    using Syritia.Components;

    /// <summary>
    /// Represents a DP component configuration for an installer element handler.
    /// </summary>
    [XmlRootAttribute("ElementHandler")]
    public class ElementHandlerConfiguration : SyritiaComponentConfigurationListItem {
        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the component.
        /// </summary>
        [XmlAttribute]
        [ConfigurationProperty("ComponentName", IsRequired = true)]
        [DefaultValue("")]
        [Description("The name of the component to load. The component has to provide the IInstallerElementHandlerFactory interface.")]
		[Category("Installation")]
        public string ComponentName { get; set; }

        /// <summary>
        /// Gets or sets the type of the element that will be handled by this element.
        /// </summary>
        [XmlAttribute]
        [ConfigurationProperty("ElementType", IsRequired = true, IsKey = true)]
        [DefaultValue("")]
        [Description("The element type handled by this installer element.")]
		[Category("Installation")]
        public string ElementType { get; set; }
        #endregion
    }
}
