/*
 * Holds one list field of a logic inline form as read by XmlSerializer, with each property taken
 * from the XML attribute of the same name; an absent attribute leaves the initializer's value in
 * place.
 */
namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// Selection field of a logic inline form; Type names the list box of VwLogicConfig.xml.
    /// </summary>
    public class LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldList
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public string DefaultValue { get; set; }

        /// <summary>
        /// When the attribute is missing, this stays empty rather than null, while Key, Type and
        /// DefaultValue stay null.
        /// </summary>
        [XmlAttribute]
        public string VisibilityCondition { get; set; } = string.Empty;

        [XmlAttribute]
        public bool FormatWithSpaceBefore { get; set; } = true;

        [XmlAttribute]
        public bool FocusedOnStart { get; set; }

        [XmlAttribute]
        public string Prefix { get; set; } = string.Empty;

        [XmlAttribute]
        public string Suffix { get; set; } = string.Empty;
    }
}
