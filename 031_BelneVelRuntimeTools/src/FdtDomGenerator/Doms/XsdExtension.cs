/*
 * Maps an extension derivation: the base type name, at most one sequence or choice child in
 * Content (ContentChoice says which), and any attribute children.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdExtension
    {
        [XmlAttribute("base")]
        public string Base { get; set; }

        [XmlElement("sequence", Type = typeof(XsdSequence), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("choice", Type = typeof(XsdChoice), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlChoiceIdentifier("ContentChoice")]
        public object Content { get; set; }

        [XmlIgnore]
        public XsdContentChoice ContentChoice { get; set; }

        [XmlElement("attribute", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAttribute[] Attributes { get; set; }

    }
}
