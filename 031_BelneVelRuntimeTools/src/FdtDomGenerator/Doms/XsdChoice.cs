/*
 * Maps a choice compositor: its occurrence bounds plus an ordered, mixed list of any, element and
 * sequence children.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdChoice
    {
        [XmlAttribute("maxOccurs")]
        public string MaxOccurs { get; set; }

        /// <summary>
        /// MinOccurs is an int, while MaxOccurs stays a string so it can hold "unbounded".
        /// </summary>
        [XmlAttribute("minOccurs")]
        public int MinOccurs { get; set; }

        [XmlIgnore]
        public bool MinOccursSpecified { get; set; }

        /// <summary>
        /// For each entry in Content, XmlSerializer stores the element name it came from at the
        /// same index in ContentChoice; when writing, both arrays must be the same length.
        /// </summary>
        [XmlElement("any", Type = typeof(XsdAny), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("element", Type = typeof(XsdElement), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("sequence", Type = typeof(XsdSequence), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlChoiceIdentifier("ContentChoice")]
        public object[] Content { get; set; }

        [XmlIgnore]
        public XsdContentChoice[] ContentChoice { get; set; }
    }
}
