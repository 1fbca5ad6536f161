/*
 * Abstract base for XSD components that XmlSerializer reads: it holds the abstract flag, an
 * annotation, a name and a single content child. The child's element name picks its concrete type.
 * XsdExtensions.Validate rejects any instance whose abstract attribute is present, whether its
 * value is true or false.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public abstract class AXsdSimpleContent {
        [XmlAttribute("abstract")]
        public bool Abstract { get; set; }

        [XmlIgnore]
        public bool AbstractSpecified { get; set; }

        [XmlElement("annotation", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAnnotation Annotation { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Exactly one of these seven XSD children is read into Content, and XmlSerializer records
        /// which element name it came from in ContentChoice. Check ContentChoice before casting
        /// Content.
        /// </summary>
        [XmlElement("complexContent", typeof(XsdComplexContent), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("simpleContent", typeof(XsdSimpleContent), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("sequence", typeof(XsdSequence), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("group", typeof(XsdGroup), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("choice", typeof(XsdChoice), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("complexType", typeof(XsdComplexType), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("simpleType", typeof(XsdSimpleType), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlChoiceIdentifier("ContentChoice")]
        public object Content { get; set; }

        [XmlIgnore]
        public XsdContentChoice ContentChoice { get; set; }
    }
}
