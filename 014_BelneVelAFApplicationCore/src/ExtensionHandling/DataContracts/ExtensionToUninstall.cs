using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.AFApplicationCore.ExtensionHandling.DataContracts
{
    /// <summary>
    /// An extension to be uninstalled at the next Framework restart.
    /// This class is serializable as it is used in the Framework run time mechanism to plan the extension for uninstallation.
    /// The value is serialized as element in the framework user configuration file.
    /// </summary>
    [XmlRoot("ExtensionToUninstall")]
    public class ExtensionToUninstall : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The extension filename.
        /// </summary>
        private string extensionFileName = string.Empty;

        /// <summary>
        /// The extension name.
        /// </summary>
        private string extensionName = string.Empty;

        /// <summary>
        /// The version of the extension.
        /// </summary>
        private string version = string.Empty;

        /// <summary>
        /// Gets or sets the filename of the extension file.
        /// </summary>
        /// <value>
        /// The filename of the extension file.
        /// </value>
        [XmlAttribute("FileName"), DefaultValue(""), Description("The file name of  the extension to uninstall."), Category("General")]
        public string ExtensionFileName
        {
            // This file name is the key used to detect an extension that is already planned for
            // uninstall.
            get { return this.extensionFileName; }
            set { this.extensionFileName = value; }
        }

        /// <summary>
        /// Gets or sets the extension name.
        /// </summary>
        /// <value>
        /// The name of the extension.
        /// </value>
        [XmlAttribute("ExtensionName"), DefaultValue(""), Description("The name of the extension to install."), Category("General")]
        public string ExtensionName
        {
            get { return this.extensionName; }
            set { this.extensionName = value; }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlAttribute("Version"), DefaultValue(""), Description("The version of the installed extension."), Category("General")]
        public string Version
        {
            // The empty default matches DefaultValue(""), so an empty version is not written as an
            // attribute.
            get { return this.version; }
            set { this.version = value; }
        }
    }
}
