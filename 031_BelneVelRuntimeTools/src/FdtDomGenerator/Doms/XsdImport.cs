/*
 * Maps an import, keeping the imported namespace and the optional schema file location as plain
 * strings.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdImport
    {
        [XmlAttribute("namespace")]
        public string Namespace { get; set; }

        [XmlAttribute("schemaLocation")]
        public string SchemaLocation { get; set; }
    }
}
