/*
 * A group of element references with its own order and occurrence bounds. Groups nest through
 * Groups, so a content model forms a tree. order and minOccurs count only when their Specified
 * flags are set.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XmlDomGroup {
        [XmlAttribute("order")]
        public XmlDomOrder Order { get; set; }

        [XmlIgnore]
        public bool OrderSpecified { get; set; }

        [XmlAttribute("minOccurs")]
        public int MinOccurs { get; set; }

        [XmlIgnore]
        public bool MinOccursSpecified { get; set; }

        [XmlAttribute("maxOccurs")]
        public string MaxOccurs { get; set; }

        [XmlElement("element")]
        public XmlDomElementReference[] Elements { get; set; }

        [XmlElement("group")]
        public XmlDomGroup[] Groups { get; set; }
    }
}
