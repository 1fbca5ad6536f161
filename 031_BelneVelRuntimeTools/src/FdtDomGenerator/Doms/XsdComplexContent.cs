/*
 * Maps a complexContent element. Its single choice, extension or sequence child is held in
 * Content, restriction children are kept separately, and mixed is optional.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdComplexContent
    {
        [XmlAttribute("mixed")]
        public bool Mixed { get; set; }

        /// <summary>
        /// Mixed is written only when MixedSpecified is true, and it is set true only when the
        /// attribute is read.
        /// </summary>
        [XmlIgnore]
        public bool MixedSpecified { get; set; }

        /// <summary>
        /// ContentChoice records which of the three element names filled Content; on write it
        /// chooses the element name, so it must match the object's type.
        /// </summary>
        [XmlElement("choice", Type = typeof(XsdChoice), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("extension", Type = typeof(XsdExtension), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlElement("sequence", Type = typeof(XsdSequence), Namespace = "http://www.w3.org/2001/XMLSchema")]
        [XmlChoiceIdentifier("ContentChoice")]
        public object Content { get; set; }

        [XmlElement("restriction", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdRestriction[] Restriction { get; set; }

        [XmlIgnore]
        public XsdContentChoice ContentChoice { get; set; }
    }
}
