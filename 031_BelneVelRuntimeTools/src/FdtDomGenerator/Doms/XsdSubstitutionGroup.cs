using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Doms
{
    /// <summary>
    /// The substitutionGroup of an element; the generator accepts none (None = not set).
    /// </summary>
    public enum XsdSubstitutionGroup
    {
        [XmlEnum("")]
        None,
    }
}
