/*
 * Maps key and keyref constraints alike: a name, a refer target that only keyref uses, and one
 * selector and one field XPath.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdKey
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("refer")]
        public string Reference { get; set; }

        [XmlElement("selector", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSelector Selector { get; set; }

        [XmlElement("field", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSelector Field { get; set; }
    }
}
