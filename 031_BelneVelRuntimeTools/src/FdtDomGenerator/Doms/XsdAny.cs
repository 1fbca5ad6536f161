/*
 * An XSD any wildcard: allowed namespaces, processContents mode and occurrence bounds. The
 * Specified flags let an absent processContents or minOccurs be told apart from the enum's or
 * int's default value, and maxOccurs stays text such as 'unbounded'.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XsdAny {
        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        [XmlElement("annotation")]
        public XsdAnnotation Annotation { get; set; }

        [XmlAttribute("processContents")]
        public XsdProcessContents ProcessContents { get; set; }

        [XmlIgnore]
        public bool ProcessContentsSpecified { get; set; }

        [XmlAttribute("minOccurs")]
        public int MinOccurs { get; set; }

        [XmlIgnore]
        public bool MinOccursSpecified { get; set; }

        [XmlAttribute("maxOccurs")]
        public string MaxOccurs { get; set; }
    }
}
