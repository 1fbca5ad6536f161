/*
 * Maps a restriction. It covers both facet-based simple type restrictions and complex restrictions
 * with sequence and attribute children.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdRestriction
    {
        public XsdRestriction()
        {
        }

        [XmlAttribute("base")]
        public string Base { get; set; }

        [XmlElement("sequence", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdSequence[] Sequence { get; set; }

        /// <summary>
        /// pattern and enumeration may repeat, so they are arrays of string values; the length and
        /// bound facets occur once each and are typed as int.
        /// </summary>
        [XmlElement("pattern", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdValue<string>[] Pattern { get; set; }

        [XmlElement("attribute", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdAttribute[] Attribute { get; set; }

        [XmlElement("enumeration", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdValue<string>[] Enumeration { get; set; }

        /// <summary>
        /// Because these facets use XsdValue&lt;int&gt;, a value that is not an integer, such as a
        /// bound of 1.5, makes deserialization fail.
        /// </summary>
        [XmlElement("minLength", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdValue<int> MinLength { get; set; }

        [XmlElement("maxLength", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdValue<int> MaxLength { get; set; }

        [XmlElement("length", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdValue<int> Length { get; set; }

        [XmlElement("minInclusive", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdValue<int> MinInclusive { get; set; }

        [XmlElement("maxInclusive", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdValue<int> MaxInclusive { get; set; }
    }
}
