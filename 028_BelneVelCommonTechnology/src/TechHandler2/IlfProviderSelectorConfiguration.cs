using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// The inline form provider selector configuration.
    /// </summary>
    [XmlRoot("IlfProviderSelector")]
    public class IlfProviderSelectorConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the assembly.
        /// </summary>
        /// <value>
        /// The assembly.
        /// </value>
        [XmlAttribute]
        public string Assembly { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the option package.
        /// </summary>
        /// <value>The name of the option package.</value>
        [XmlAttribute]
        public string OptionPackageName { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [XmlAttribute]
        public string Type { get; set; }
    }
}
