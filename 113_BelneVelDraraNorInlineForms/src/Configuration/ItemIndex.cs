namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// Number range of a list item, shown as an index field beside the list.
    /// </summary>
    public class ItemIndex
    {
        /// <summary>
        /// Storage key of the index.
        /// </summary>
        [XmlAttribute]
        public string ParamKey { get; set; }

        [XmlAttribute]
        public int Min { get; set; } = 1;

        [XmlAttribute]
        public int Max { get; set; } = 8192;

        [XmlAttribute]
        public int DefaultValue { get; set; } = 1;

        /// <summary>
        /// Parameter whose value gives the maximum.
        /// </summary>
        [XmlAttribute]
        public string MaxReference { get; set; }

        /// <summary>
        /// Format of the index in the parameter string ({0} the index).
        /// </summary>
        [XmlAttribute]
        public string ToParameterPattern { get; set; }
    }
}
