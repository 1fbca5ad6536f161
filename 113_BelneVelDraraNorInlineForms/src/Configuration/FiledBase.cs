namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Settings every configured field of a movement inline form shares (IlfConfig.xml).
    /// </summary>
    public abstract class FiledBase
    {
        /// <summary>
        /// Text shown before the field.
        /// </summary>
        [XmlAttribute]
        public string Label { get; set; }

        /// <summary>
        /// Text shown after the field.
        /// </summary>
        [XmlAttribute]
        public string Unit { get; set; }

        /// <summary>
        /// Whether the field is shown.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Whether the field can be changed.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Storage key of the value; the field's key when empty.
        /// </summary>
        [XmlAttribute]
        public string ParamKey { get; set; }

        /// <summary>
        /// Format of the field in the fold line: {0} label, {1} value, {2} unit.
        /// </summary>
        [XmlAttribute]
        public string ToFoldPattern { get; set; }

        /// <summary>
        /// Format of the field in the parameter string: {0} parameter key, {1} value.
        /// </summary>
        [XmlAttribute]
        public string ToParameterPattern { get; set; }
    }
}
