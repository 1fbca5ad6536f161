using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The elementFormDefault/attributeFormDefault of a schema.
    /// </summary>
    public enum XsdFormDefault
    {
        [XmlEnum("unqualified")]
        Unqualified,

        [XmlEnum("qualified")]
        Qualified,
    }
}
