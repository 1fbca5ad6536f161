namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// Fields of a set shown together, with the softkey bar they share.
    /// </summary>
    public class LogicIlfConfigurationLogicInlineFormSetGroup
    {
        [XmlAttribute]
        public string SoftKeyBar { get; set; } = string.Empty;

        /// <summary>
        /// "setkey;fieldkey" of the field whose value shows the group; empty when always shown.
        /// </summary>
        [XmlAttribute]
        public string Visibility { get; set; } = string.Empty;

        /// <summary>
        /// Values of that field that show the group.
        /// </summary>
        [XmlAttribute]
        public string VisibilityValues { get; set; } = string.Empty;

        [XmlElement("Field")]
        public LogicIlfConfigurationLogicInlineFormSetGroupField[] Field { get; set; } = new LogicIlfConfigurationLogicInlineFormSetGroupField[0];
    }
}
