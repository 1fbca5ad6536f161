namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// One field of a movement inline form in IlfConfig.xml: its key and its typed settings.
    /// </summary>
    public class Field
    {
        /// <summary>
        /// Key of the field (translation key and default storage key).
        /// </summary>
        [XmlAttribute]
        public string Key { get; set; }

        /// <summary>
        /// The field's settings; the element name gives its type.
        /// </summary>
        [XmlElement("Int", typeof(FieldInt))]
        [XmlElement("Real", typeof(FieldReal))]
        [XmlElement("Bool", typeof(FieldBool))]
        [XmlElement("Text", typeof(FieldText))]
        [XmlElement("Label", typeof(FieldLabel))]
        [XmlElement("List", typeof(FieldList))]
        public FiledBase Item { get; set; }
    }
}
