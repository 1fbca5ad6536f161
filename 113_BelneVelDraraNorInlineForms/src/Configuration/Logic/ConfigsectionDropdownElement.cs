namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// One entry of a list box: its text and the range of the number that follows it.
    /// </summary>
    public class ConfigsectionDropdownElement
    {
        [XmlAttribute]
        public int Min { get; set; }

        [XmlAttribute]
        public int Max { get; set; }

        /// <summary>
        /// Program names (parts of) the entry is denied for, separated by comma, semicolon or space.
        /// </summary>
        [XmlAttribute]
        public string Denied { get; set; } = string.Empty;

        [XmlAttribute]
        public string MaxReference { get; set; } = string.Empty;

        [XmlText]
        public string Value { get; set; }
    }
}
