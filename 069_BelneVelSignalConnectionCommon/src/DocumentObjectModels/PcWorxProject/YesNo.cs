/*
 * Maps the YES and NO texts; Unknown, the zero default, has no XML text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum YesNo
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("YES")]
        Yes,

        [XmlEnum("NO")]
        No,
    }
}
