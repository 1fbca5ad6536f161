/*
 * Wraps a facet's value attribute, which XmlSerializer parses into T, such as int for the length
 * facets.
 */
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    public class XsdValue<T>
    {
        [XmlAttribute("value")]
        public T Value { get; set; }
    }
}
