/*
 * Maps a sequence compositor: its occurrence bounds, an annotation, and an ordered list of any,
 * element, group, nested sequence and choice children.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdSequence
    {
        [XmlElement("annotation")]
        public XsdAnnotation Annotation { get; set; }

        [XmlAttribute("minOccurs")]
        public int MinOccurs { get; set; }

        [XmlIgnore]
        public bool MinOccursSpecified { get; set; }

        [XmlAttribute("maxOccurs")]
        public string MaxOccurs { get; set; }

        /// <summary>
        /// A single Content array preserves the schema's order across mixed child kinds.
        /// ContentChoice holds each entry's element name at the same index, which is needed because
        /// element, sequence and choice can interleave freely.
        /// </summary>
        [XmlElement("any", Type = typeof(XsdAny), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("element", Type = typeof(XsdElement), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("group", Type = typeof(XsdGroup), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("sequence", Type = typeof(XsdSequence), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("choice", Type = typeof(XsdChoice), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlChoiceIdentifier("ContentChoice")]
        public object[] Content { get; set; }

        [XmlIgnore]
        public XsdContentChoice[] ContentChoice { get; set; }
    }
}
