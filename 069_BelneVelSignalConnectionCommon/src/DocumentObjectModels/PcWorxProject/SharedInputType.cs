/*
 * Maps INVALID, SHARED_INPUT and NO_SHARED_INPUT; Unknown, the zero default, differs from Invalid,
 * which has its own XML text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum SharedInputType
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("INVALID")]
        Invalid,

        [XmlEnum("SHARED_INPUT")]
        SharedInput,

        [XmlEnum("NO_SHARED_INPUT")]
        NoSharedInput,
    }
}
