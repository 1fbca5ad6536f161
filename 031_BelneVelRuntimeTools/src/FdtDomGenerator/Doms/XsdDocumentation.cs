using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdDocumentation
    {
        /// <summary>
        /// Bound to the "lang" attribute in the XML namespace (xml:lang); the text of the node itself goes to
        /// Content.
        /// </summary>
        [XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Language { get; set; }

        [XmlText]
        public string Content { get; set; }

        [XmlAttribute("source")]
        public string Source { get; set; }

    }
}
