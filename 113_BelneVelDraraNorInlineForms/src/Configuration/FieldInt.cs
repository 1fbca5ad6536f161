/*
 * Integer field settings read from XML attributes; each keeps its initializer when the attribute
 * is absent.
 */
namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Configured integer field with its range.
    /// </summary>
    public class FieldInt : FiledBase
    {
        [XmlAttribute]
        public int Min { get; set; }

        /// <summary>
        /// Unset, the range is 0 to int.MaxValue, with step 1.
        /// </summary>
        [XmlAttribute]
        public int Max { get; set; } = int.MaxValue;

        [XmlAttribute]
        public int Step { get; set; } = 1;

        [XmlAttribute]
        public int DefaultValue { get; set; }
    }
}
