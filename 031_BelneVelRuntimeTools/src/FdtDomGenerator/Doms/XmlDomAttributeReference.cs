/*
 * An attribute reference inside an ElementType: the AttributeType it names, whether it is
 * required, and its default.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XmlDomAttributeReference {
        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("required")]
        public XmlDomYesNo Required { get; set; }

        [XmlAttribute("default")]
        public string Default { get; set; }
    }
}
