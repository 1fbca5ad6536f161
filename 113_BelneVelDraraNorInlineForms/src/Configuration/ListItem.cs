namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// One item of a configured selection field.
    /// </summary>
    public class ListItem
    {
        /// <summary>
        /// Text shown for the item.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Format of the item in the parameter string ({0} the item's name); the name itself when empty.
        /// </summary>
        [XmlAttribute]
        public string ToParameterPattern { get; set; }

        /// <summary>
        /// Number range that goes with the item (e.g. an output number); none when null.
        /// </summary>
        [XmlElement("ItemIndex")]
        public ItemIndex ItemIndex { get; set; }
    }
}
