namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Xml.Serialization;

    /// <summary>
    /// Integer field of a logic inline form (e.g. an input or output number).
    /// </summary>
    public class LogicIlfConfigurationLogicInlineFormSetGroupFieldFieldInt
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public int Min { get; set; }

        [XmlAttribute]
        public int Max { get; set; } = int.MaxValue;

        [XmlAttribute]
        public decimal Step { get; set; } = 1;

        [XmlAttribute]
        public int DefaultValue { get; set; }

        /// <summary>
        /// Limit taken from elsewhere instead of Min ("field" key or "maxinput"/"maxoutput" style names).
        /// </summary>
        [XmlAttribute]
        public string MinReference { get; set; } = string.Empty;

        /// <summary>
        /// Limit taken from elsewhere instead of Max ("maxinput", "maxoutput").
        /// </summary>
        [XmlAttribute]
        public string MaxReference { get; set; } = string.Empty;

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
