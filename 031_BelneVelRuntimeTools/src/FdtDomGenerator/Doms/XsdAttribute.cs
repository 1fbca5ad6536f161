/*
 * Maps an XML Schema attribute declaration for XmlSerializer. The name, ref, type, default, fixed
 * and use attributes become properties, and the nested annotation and simpleType children become
 * objects.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdAttribute
    {
        [XmlElement("annotation", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAnnotation Annotation { get; set; }
        [XmlAttribute("fixed")]
        public string Fixed { get; set; }
        [XmlAttribute("default")]
        public string Default { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("ref")]
        public string Reference { get; set; }
        [XmlAttribute("type")]
        public string Type { get; set; }
        [XmlAttribute("use")]
        public XsdUsage Usage { get; set; }
        [XmlElement("simpleType", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSimpleType SimpleType { get; set; }
        /// <summary>
        /// XmlSerializer writes Usage only when this is true and sets it on read, so an absent use
        /// attribute can be told apart from the enum's default value.
        /// </summary>
        [XmlIgnore]
        public bool UsageSpecified { get; set; }
    }
}
