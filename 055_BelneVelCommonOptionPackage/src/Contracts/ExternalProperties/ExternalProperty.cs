using System.Xml.Serialization;


namespace BelneVel.Common.OptionPackage.Contracts.ExternalProperties
{
	/// <summary>
	/// Represents an external properties document.
	/// </summary>
	public class ExternalProperty : PropertiesBaseMetaData
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlElement(Order = 1)]
        public string Value { get; set; }

    }
}
