/*
 * Maps an element declaration: type or ref, occurrence bounds, a default value, a substitution
 * group, and identity constraints from unique, key and keyref children. Keyref reuses the XsdKey
 * shape.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdElement : AXsdSimpleContent
    {
        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlElement("unique", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdUnique[] Unique { get; set; }

        [XmlAttribute("ref")]
        public string Reference { get; set; }

        [XmlAttribute("substitutionGroup")]
        public XsdSubstitutionGroup SubstitutionGroup { get; set; }

        [XmlIgnore]
        public bool SubstitutionGroupSpecified { get; set; }

        [XmlAttribute("minOccurs")]
        public int MinOccurs { get; set; }

        /// <summary>
        /// When minOccurs is absent this stays false and MinOccurs reads 0, though the XML Schema
        /// default is 1, so check the flag before using the number.
        /// </summary>
        [XmlIgnore]
        public bool MinOccursSpecified { get; set; }

        /// <summary>
        /// Kept as a string so it can hold "unbounded" as well as a number.
        /// </summary>
        [XmlAttribute("maxOccurs")]
        public string MaxOccurs { get; set; }

        [XmlElement("key", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdKey[] Key { get; set; }

        [XmlElement("keyref", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdKey[] KeyRef { get; set; }

        [XmlAttribute("default")]
        public string Default { get; set; }

    }
}
