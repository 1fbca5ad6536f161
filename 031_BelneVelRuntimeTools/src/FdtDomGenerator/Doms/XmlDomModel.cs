using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The model attribute of an XML-Data element type.
    /// </summary>
    public enum XmlDomModel
    {
        [XmlEnum("unspecified")]
        Unspecified,

        [XmlEnum("open")]
        Open,

        [XmlEnum("closed")]
        Closed,
    }
}
