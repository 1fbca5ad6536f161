/*
 * Root of an XDR schema as XmlSerializer reads it. It is the Schema element in the xml-data
 * namespace and holds AttributeType and ElementType declarations.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    [XmlRoot(ElementName = "Schema", Namespace = "urn:schemas-microsoft-com:xml-data")]
    public class XmlDom {
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Namespaces { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("AttributeType")]
        public XmlDomAttribute[] Attributes { get; set; }

        [XmlElement("ElementType")]
        public XmlDomElement[] Elements { get; set; }

        /// <summary>
        /// Built once per process and shared, because constructing an XmlSerializer is costly.
        /// </summary>
        public static XmlSerializer Serializer = new XmlSerializer(typeof(XmlDom));
    }
}
