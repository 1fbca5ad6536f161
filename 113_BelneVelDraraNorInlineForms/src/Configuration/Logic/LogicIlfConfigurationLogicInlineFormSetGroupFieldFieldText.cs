/*
 * Holds a free text field of a logic inline form, with each property read by XmlSerializer from
 * the attribute of the same name.
 */
namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// Free text field of a logic inline form.
    /// </summary>
    public class LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldText
    {
        [XmlAttribute]
        public string Value { get; set; } = string.Empty;

        /// <summary>
        /// 255 applies when no MaxLength attribute is given.
        /// </summary>
        [XmlAttribute]
        public int MaxLength { get; set; } = 255;

        [XmlAttribute]
        public bool FormatWithSpaceBefore { get; set; } = true;

        [XmlAttribute]
        public bool FocusedOnStart { get; set; }
    }
}
