using System.Collections.Generic;
using System.Xml.Serialization;


namespace BelneVel.Common.OptionPackage.Contracts.ExternalProperties
{
    /// <summary>
    /// Represents a multivalue property document.
    /// </summary>
    public class MultiValueProperty : PropertiesBaseMetaData
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiValueProperty"/> class.
        /// </summary>
        public MultiValueProperty()
        {
            // Both lists start empty; Order makes Uri come first, then MetaDatas, then Values, and
            // reordering changes the XML layout readers expect.
            MetaDatas = new List<MetaDataValue>();
            Values = new List<ExternalPropertyValue>();
        }

        /// <summary>
        /// Gets or sets the meta data.
        /// </summary>
        /// <value>
        /// The meta data.
        /// </value>
        [XmlArray("MetaDatas", Order = 1)]
        [XmlArrayItem(typeof(MetaDataValue), ElementName = "MetaDataValue")]
        public List<MetaDataValue> MetaDatas { get; set; }

        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        [XmlArray("Values", Order = 2)]
        [XmlArrayItem(typeof(ExternalPropertyValue), ElementName = "Value")]
        public List<ExternalPropertyValue> Values { get; set; }

    }
}
