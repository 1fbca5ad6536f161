using System.Xml.Serialization;

using Syritia.Components;

namespace BelneVel.UpdateManager.Contracts
{
    /// <summary>
    /// The bundle manager's settings as defined by <see cref="SyritiaComponentConfiguration"/>: where bundles and
    /// packages are kept and the network share packages are read from.
    /// </summary>
    public class BundleManagerConfigurationSection : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The section name that identifies this section.
        /// </summary>
        public static readonly string SectionName = "BelneVel.BundleManagerConfiguration";

        /// <summary>
        /// Gets or sets the folder that holds the bundle files.
        /// </summary>
        [XmlAttribute]
        public string BundlePath { get; set; }

        /// <summary>
        /// Gets or sets whether the user chose <see cref="BundlePath"/> (otherwise it follows the default folder).
        /// </summary>
        [XmlAttribute]
        public bool IsBundlePathUserDefined { get; set; }

        /// <summary>
        /// Gets or sets the folder packages are offered from.
        /// </summary>
        [XmlAttribute]
        public string PackagePath { get; set; }

        /// <summary>
        /// Gets or sets the network share packages are offered from.
        /// </summary>
        [XmlAttribute]
        public string ServerPath { get; set; }

        /// <summary>
        /// Gets or sets the user name the network share is connected with.
        /// </summary>
        [XmlAttribute]
        public string UserName { get; set; }
    }
}
