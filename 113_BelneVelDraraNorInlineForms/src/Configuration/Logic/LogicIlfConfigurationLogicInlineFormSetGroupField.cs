namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// One field of a logic inline form; exactly one of its kinds is set.
    /// </summary>
    public class LogicIlfConfigurationLogicInlineFormSetGroupField
    {
        [XmlElement("FieldInt")]
        public LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldInt FieldInt { get; set; }

        [XmlElement("FieldList")]
        public LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldList FieldList { get; set; }

        [XmlElement("FieldLabel")]
        public LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldLabel FieldLabel { get; set; }

        [XmlElement("FieldText")]
        public LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldText FieldText { get; set; }
    }
}
