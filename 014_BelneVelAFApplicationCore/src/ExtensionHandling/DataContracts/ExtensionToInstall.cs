using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.AFApplicationCore.ExtensionHandling.DataContracts
{
    /// <summary>
    /// An extension to be installed at the next Framework restart.
    /// This class is serializable as it is used in the Framework run time mechanism to plan the extension for installation.
    /// The value is serialized as element in the framework user configuration file.
    /// </summary>
    [XmlRoot("ExtensionToInstall")]
    public class ExtensionToInstall : SyritiaComponentConfigurationListItem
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
        /// The extension dependecies.
        /// </summary>
        private List<string> dependencies = new List<string>();

        /// <summary>
        /// Gets or sets the filename of the extension file.
        /// </summary>
        /// <value>
        /// The filename of the extension file.
        /// </value>
        [XmlAttribute("FileName"), DefaultValue(""), Description("The file name of the extension to install."), Category("General")]
        public string ExtensionFileName
        {
            // The backing fields default to empty strings, so properties not present in the XML
            // read as "" instead of null.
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
            // This name is the value compared with the dependency names of other extensions when
            // errors are checked.
            get { return this.extensionName; }
            set { this.extensionName = value; }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlAttribute("Version"), DefaultValue(""), Description("The version of the extension."), Category("General")]
        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        /// <summary>
        /// Gets or sets the extension dependecies.
        /// </summary>
        /// <value>
        /// The dependencies.
        /// </value>
        [XmlArray("Dependencies"), XmlArrayItem(typeof(string), ElementName = "Dependency")]
        public List<string> Dependencies
        {
            // The setter accepts null, for example from a caller, and a null list would make the
            // dependency check throw.
            get { return this.dependencies; }
            set { this.dependencies = value; }
        }
    }
}
