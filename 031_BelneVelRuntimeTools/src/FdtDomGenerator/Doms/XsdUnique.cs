/*
 * Maps a unique constraint with a name plus selector and field children; unlike XsdKey, both are
 * arrays, so repeated fields are all kept.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdUnique
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("selector", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSelector[] Selector { get; set; }

        [XmlElement("field", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSelector[] Field { get; set; }
    }
}
