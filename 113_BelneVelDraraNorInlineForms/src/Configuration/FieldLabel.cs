namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Configured read-only text field.
    /// </summary>
    public class FieldLabel : FiledBase
    {
        [XmlAttribute]
        public string DefaultValue { get; set; }
    }
}
