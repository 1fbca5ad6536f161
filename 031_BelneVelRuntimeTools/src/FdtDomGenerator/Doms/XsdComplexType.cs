/*
 * Maps a complexType declaration, adding a mixed flag, written only when MixedSpecified is true,
 * and attribute children to what AXsdSimpleContent carries.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdComplexType : AXsdSimpleContent
    {
        [XmlAttribute("mixed")]
        public bool Mixed { get; set; }

        [XmlIgnore]
        public bool MixedSpecified { get; set; }

        [XmlElement("attribute", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAttribute[] Attribute { get; set; }
    }
}
