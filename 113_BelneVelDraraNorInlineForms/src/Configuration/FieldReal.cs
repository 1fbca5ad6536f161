/*
 * Real field settings read from XML attributes; each keeps its initializer when the attribute is
 * absent.
 */
namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Configured real field with its range.
    /// </summary>
    public class FieldReal : FiledBase
    {
        [XmlAttribute]
        public double Min { get; set; }

        /// <summary>
        /// Unset, the range is 0 to double.MaxValue, with step 1.
        /// </summary>
        [XmlAttribute]
        public double Max { get; set; } = double.MaxValue;

        [XmlAttribute]
        public double Step { get; set; } = 1;

        [XmlAttribute]
        public double DefaultValue { get; set; }
    }
}
