namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Configured free text field.
    /// </summary>
    public class FieldText : FiledBase
    {
        [XmlAttribute]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Longest text the field takes.
        /// </summary>
        [XmlAttribute]
        public int MaxLength { get; set; } = 255;
    }
}
