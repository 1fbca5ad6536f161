/*
 * Maps a named attributeGroup, with its repeated attribute children kept as an array.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdAttributeGroup
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlElement("attribute")]
        public XsdAttribute[] Attribute { get; set; }
    }
}
