namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// Root of VwLogicIlfConfig.xml: the logic inline forms, one per variant.
    /// </summary>
    [XmlRoot("LogicIlfConfiguration", Namespace = "", IsNullable = false)]
    public class LogicIlfConfiguration
    {
        [XmlElement("LogicInlineForm")]
        public LogicIlfConfigurationLogicInlineForm[] LogicInlineForm { get; set; } = new LogicIlfConfigurationLogicInlineForm[0];
    }
}
