/*
 * Only NULL_VALUE maps to a substitution mode; Unknown is the zero default without XML text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum ModeForSubstitutionValue
    {
        [XmlIgnore]
        Unknown = 0,
        
        [XmlEnum("NULL_VALUE")]
        NullValue,
    }
}
