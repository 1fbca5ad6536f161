using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The content attribute of an XML-Data element type (Unspecified: a value the generator does not accept).
    /// </summary>
    public enum XmlDomContent
    {
        [XmlEnum("unspecified")]
        Unspecified,

        [XmlEnum("empty")]
        Empty,

        [XmlEnum("textOnly")]
        TextOnly,

        [XmlEnum("mixed")]
        Mixed,

        [XmlEnum("eltOnly")]
        Complex,
    }
}
