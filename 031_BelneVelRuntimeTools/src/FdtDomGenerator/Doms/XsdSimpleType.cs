/*
 * Maps a simpleType defined by either one restriction or one union held in Content; ContentChoice
 * tells which was read and which element name to write.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdSimpleType
    {

        [XmlElement("annotation")]
        public XsdAnnotation Annotation { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("restriction", Type = typeof(XsdRestriction), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("union", Type = typeof(XsdUnion), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlChoiceIdentifier("ContentChoice")]
        public object Content { get; set; }

        [XmlIgnore]
        public XsdContentChoice ContentChoice { get; set; }
    }
}
