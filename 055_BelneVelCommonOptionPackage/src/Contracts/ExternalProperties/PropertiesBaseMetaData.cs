using System;
using System.Xml.Serialization;


namespace BelneVel.Common.OptionPackage.Contracts.ExternalProperties
{
    /// <summary>
    /// Represents a paroperty metadata document.
    /// </summary>
    public abstract class PropertiesBaseMetaData
    {
        /// <summary>
        /// Gets or sets the URI.
        /// </summary>
        /// <value>
        /// The URI.
        /// </value>
        [XmlElement(Order = 0)]
        public string Uri { get; set; }
    }
}
