/*
 * Maps an include by its schemaLocation string only; the referenced file is not loaded.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdInclude
    {
        [XmlAttribute("schemaLocation")]
        public string SchemaLocation { get; set; }
    }
}
