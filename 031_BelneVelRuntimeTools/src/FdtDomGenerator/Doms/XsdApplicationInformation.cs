/*
 * Keeps an appinfo block's child elements as raw, unparsed XML nodes.
 */
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XsdApplicationInformation {
        [XmlAnyElement]
        public XmlNode[] Content { get; set; }
    }
}
