using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Configuration entry read from the XML element IlfParamsParser; its properties are XML
    /// attributes.
    /// </summary>
    [XmlRoot("IlfParamsParser")]
    public class IlfParamsParserConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the implementation.
        /// </summary>
        /// <value>The implementation.</value>
        [XmlAttribute]
        public string Impl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [parses old parameters].
        /// </summary>
        /// <value>
        /// <c>true</c> if [parses old parameters]; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool ParsesOldParams { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [XmlAttribute]
        public string Id { get; set; }
    }
}
