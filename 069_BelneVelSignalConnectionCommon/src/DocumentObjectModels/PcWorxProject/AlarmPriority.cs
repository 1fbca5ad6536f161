/*
 * Maps USER_PRIORITY and LOW_PRIORITY to alarm priorities; the XML-ignored Unknown stays the unset
 * zero value.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum AlarmPriority
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("USER_PRIORITY")]
        UserDefined,

        [XmlEnum("LOW_PRIORITY")]
        Low,
    }
}
