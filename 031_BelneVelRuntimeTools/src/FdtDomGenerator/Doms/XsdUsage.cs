using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The use attribute of xs:attribute.
    /// </summary>
    public enum XsdUsage
    {
        [XmlEnum("optional")]
        Optional,

        [XmlEnum("required")]
        Required,

        [XmlEnum("prohibited")]
        Prohibited,
    }
}
