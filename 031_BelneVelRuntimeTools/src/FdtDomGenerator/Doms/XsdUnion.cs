/*
 * Maps a union: member type names as one unsplit, space-separated memberTypes string, plus any
 * inline simpleType children.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdUnion
    {
        [XmlAttribute("memberTypes")]
        public string MemberTypes { get; set; }

        [XmlElement("simpleType", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSimpleType[] SimpleType { get; set; }
    }
}
