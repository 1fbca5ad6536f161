/*
 * Maps simpleContent with a single optional extension child.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdSimpleContent
    {
        [XmlElement("extension", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdExtension Extension { get; set; }
    }
}
