namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// A set of field groups of a logic inline form that may be repeated up to MaxRepeat times.
    /// </summary>
    public class LogicIlfConfigurationLogicInlineFormSet
    {
        [XmlAttribute]
        public string Key { get; set; }

        /// <summary>
        /// How often the set may stand in one form (a number).
        /// </summary>
        [XmlAttribute]
        public string MaxRepeat { get; set; } = "1";

        /// <summary>
        /// "setkey;fieldkey" of the field whose value shows the set; empty when always shown.
        /// </summary>
        [XmlAttribute]
        public string Visibility { get; set; } = string.Empty;

        /// <summary>
        /// Values of that field that show the set.
        /// </summary>
        [XmlAttribute]
        public string VisibilityValues { get; set; } = string.Empty;

        [XmlElement("Group")]
        public LogicIlfConfigurationLogicInlineFormSetGroup[] Group { get; set; } = new LogicIlfConfigurationLogicInlineFormSetGroup[0];
    }
}
