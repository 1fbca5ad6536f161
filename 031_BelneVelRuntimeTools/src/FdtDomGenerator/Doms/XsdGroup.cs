/*
 * Maps a group that either defines content under a name or refers to one by ref, with occurrence
 * bounds and a single choice child.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdGroup
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("ref")]
        public string Reference { get; set; }

        [XmlAttribute("minOccurs")]
        public int MinOccurs { get; set; }

        /// <summary>
        /// MinOccurs is meaningful only when this is true; otherwise the attribute was absent.
        /// </summary>
        [XmlIgnore]
        public bool MinOccursSpecified { get; set; }

        [XmlAttribute("maxOccurs")]
        public string MaxOccurs { get; set; }

        [XmlElement("choice", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdChoice Choice { get; set; }
    }
}
