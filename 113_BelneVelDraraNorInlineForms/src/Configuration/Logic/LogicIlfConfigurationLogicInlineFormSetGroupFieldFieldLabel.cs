namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// Fixed text of a logic inline form (a KRL keyword such as WAIT FOR).
    /// </summary>
    public class LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldLabel
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Label { get; set; } = string.Empty;

        /// <summary>
        /// Whether the text follows the code read back instead of staying fixed.
        /// </summary>
        [XmlAttribute]
        public bool VariableLabel { get; set; }

        [XmlAttribute]
        public string VisibilityCondition { get; set; } = string.Empty;

        [XmlAttribute]
        public bool FormatWithSpaceBefore { get; set; } = true;
    }
}
