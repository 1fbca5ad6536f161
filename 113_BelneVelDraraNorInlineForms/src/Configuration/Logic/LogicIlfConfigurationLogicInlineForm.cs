namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// One logic inline form: its variant (the logic type), its softkey bar and its sets of fields.
    /// </summary>
    public class LogicIlfConfigurationLogicInlineForm
    {
        [XmlAttribute]
        public string Variant { get; set; }

        [XmlAttribute]
        public string SoftKeyBar { get; set; } = string.Empty;

        [XmlElement("Set")]
        public LogicIlfConfigurationLogicInlineFormSet[] Set { get; set; } = new LogicIlfConfigurationLogicInlineFormSet[0];
    }
}
