/*
 * Holds the TRUE/FALSE field's starting value, read from an XML attribute and false when absent.
 */
namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Configured TRUE/FALSE field.
    /// </summary>
    public class FieldBool : FiledBase
    {
        [XmlAttribute]
        public bool DefaultValue { get; set; }
    }
}
