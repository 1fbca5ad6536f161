using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.Common.OptionPackage.Contracts.ExternalProperties
{
    /// <summary>
    /// Represents an external properties value.
    /// </summary>
    public class ExternalPropertyValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalPropertyValue"/> class.
        /// </summary>
        public ExternalPropertyValue()
        {
            // Starts empty so the MetaDatas element is written before the attributes are read and
            // entries can be added at once.
            MetaDatas = new List<MetaDataValue>();
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [XmlAttribute]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [XmlAttribute("Type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the meta data values.
        /// </summary>
        /// <value>
        /// The meta data values.
        /// </value>
        [XmlArray("MetaDatas", Order = 0)]
        [XmlArrayItem(typeof(MetaDataValue), ElementName = "MetaDataValue")]
        public List<MetaDataValue> MetaDatas { get; set; }
    }
}
