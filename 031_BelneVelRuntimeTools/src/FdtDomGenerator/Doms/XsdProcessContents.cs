using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The processContents attribute of xs:any.
    /// </summary>
    public enum XsdProcessContents
    {
        [XmlEnum("strict")]
        Strict,

        [XmlEnum("lax")]
        Lax,

        [XmlEnum("skip")]
        Skip,
    }
}
