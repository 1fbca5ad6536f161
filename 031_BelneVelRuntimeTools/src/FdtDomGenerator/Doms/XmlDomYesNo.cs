using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// A yes/no attribute of XML-Data.
    /// </summary>
    public enum XmlDomYesNo
    {
        [XmlEnum("no")]
        No,

        [XmlEnum("yes")]
        Yes,
    }
}
