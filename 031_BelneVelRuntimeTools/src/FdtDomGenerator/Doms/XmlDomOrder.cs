using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The order attribute of an XML-Data element type or group.
    /// </summary>
    public enum XmlDomOrder
    {
        [XmlEnum("unspecified")]
        Unspecified,

        [XmlEnum("one")]
        One,

        [XmlEnum("seq")]
        Sequential,

        [XmlEnum("many")]
        Many,
    }
}
