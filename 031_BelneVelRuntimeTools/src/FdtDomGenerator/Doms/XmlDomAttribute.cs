/*
 * An XDR AttributeType declaration: its name, its data type and enumerated values in the datatypes
 * namespace, a default, and an optional maximum length.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XmlDomAttribute {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("type", Namespace = "urn:schemas-microsoft-com:datatypes")]
        public string Type { get; set; }

        [XmlAttribute("default")]
        public string Default { get; set; }

        [XmlAttribute("values", Namespace = "urn:schemas-microsoft-com:datatypes")]
        public string Values { get; set; }

        [XmlAttribute("maxLength", Namespace = "urn:schemas-microsoft-com:datatypes")]
        public int MaxLength { get; set; }

        /// <summary>
        /// XmlSerializer sets this flag when maxLength is present, and writes maxLength only while
        /// the flag is true. An absent maxLength and a maxLength of 0 therefore stay distinct.
        /// </summary>
        [XmlIgnore]
        public bool MaxLengthSpecified { get; set; }
    }
}
