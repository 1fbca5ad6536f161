/*
 * Root object for an XML Schema document. XmlSerializer reads the schema element into separate
 * arrays of includes, imports, groups, annotations, simple and complex types, elements, attributes
 * and attribute groups, plus the schema's own attributes. Each array keeps its kind's children in
 * document order. On writing, the kinds come out grouped in property order, so any interleaving
 * between kinds is lost on a round trip.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    [XmlRoot("schema", Namespace = "http://www.w3.org/2001/XMLSchema")]
    public class XsdDom
    {
        /// <summary>
        /// Built once, when the type is first used, because creating an XmlSerializer generates
        /// serialization code and is costly; callers share this instance.
        /// </summary>
        public static XmlSerializer Serializer = new XmlSerializer(typeof(XsdDom));

        [XmlElement("include", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdInclude[] Include { get; set; }

        [XmlAttribute("xml:lang")]
        public string Language { get; set; }


        /// <summary>
        /// Collects the xmlns prefix declarations on read and writes them back, so prefixed type
        /// names stored as plain strings, such as xs:string, still resolve after a round trip.
        /// </summary>
        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Namespaces { get; set; }

        [XmlAttribute("elementFormDefault")]
        public XsdFormDefault ElementFormDefault { get; set; }

        /// <summary>
        /// ElementFormDefault is written only when this is true; on read it turns true only if the
        /// attribute was present, so an absent attribute is not confused with the enum's first
        /// value.
        /// </summary>
        [XmlIgnore]
        public bool ElementFormDefaultSpecified { get; set; }

        [XmlAttribute("attributeFormDefault")]
        public XsdFormDefault AttributeFormDefault { get; set; }

        /// <summary>
        /// Same pairing for attributeFormDefault.
        /// </summary>
        [XmlIgnore]
        public bool AttributeFormDefaultSpecified { get; set; }

        [XmlAttribute("version")]
        public string Version { get; set; }

        [XmlAttribute("targetNamespace")]
        public string TargetNamespace { get; set; }

        [XmlElement("group", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdGroup[] Group { get; set; }

        [XmlElement("import", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdImport[] Import { get; set; }

        [XmlElement("annotation", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAnnotation[] Annotation { get; set; }

        [XmlElement("simpleType", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSimpleType[] SimpleType { get; set; }

        [XmlElement("complexType", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdComplexType[] ComplexType { get; set; }

        [XmlElement("element", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdElement[] Element { get; set; }

        [XmlElement("attribute", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAttribute[] Attribute { get; set; }

        [XmlElement("attributeGroup", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAttributeGroup[] AttributeGroup { get; set; }
    }
}
