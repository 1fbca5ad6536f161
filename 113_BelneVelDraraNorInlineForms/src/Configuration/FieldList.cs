namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Configured selection field with its items.
    /// </summary>
    public class FieldList : FiledBase
    {
        [XmlAttribute]
        public string DefaultValue { get; set; }

        [XmlElement("ListItem")]
        public ListItem[] ListItem { get; set; } = new ListItem[0];
    }
}
