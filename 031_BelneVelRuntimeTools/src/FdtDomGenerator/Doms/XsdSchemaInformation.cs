/*
 * Holds only a versiondate attribute, as unparsed text.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdSchemaInformation
    {
        [XmlAttribute("versiondate")]
        public string VersionDate { get; set; }
    }
}
