/*
 * An XSD annotation. Its documentation entries are what ToSummary in XsdExtensions turns into
 * summaries, and appinfo is kept alongside.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms {
    public class XsdAnnotation {
        [XmlElement("documentation", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdDocumentation[] Documentation { get; set; }

        [XmlElement("appinfo", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public XsdApplicationInformation ApplicationInformation { get; set; }
    }
}
