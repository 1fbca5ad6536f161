using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdDocumentation
    {
        /// <summary>
        /// Bound through the "xml:lang" name as written; the text of the node itself goes to
        /// Content.
        /// </summary>
        [XmlAttribute("xml:lang")]
        public string Language { get; set; }

        [XmlText]
        public string Content { get; set; }

        [XmlAttribute("source")]
        public string Source { get; set; }

    }
}
