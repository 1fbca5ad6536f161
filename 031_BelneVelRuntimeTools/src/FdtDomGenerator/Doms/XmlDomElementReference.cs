/*
 * A reference to a child ElementType with its occurrence bounds. minOccurs counts only when
 * MinOccursSpecified is set, and maxOccurs stays unparsed text.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XmlDomElementReference {
        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("minOccurs")]
        public int MinOccurs { get; set; }

        [XmlIgnore]
        public bool MinOccursSpecified { get; set; }

        [XmlAttribute("maxOccurs")]
        public string MaxOccurs { get; set; }
    }
}
