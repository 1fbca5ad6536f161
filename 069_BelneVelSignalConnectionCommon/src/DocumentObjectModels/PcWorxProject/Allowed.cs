/*
 * Maps the ALLOWED and NOT_ALLOWED project-file texts; the zero value Unknown carries no XML text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum Allowed
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("NOT_ALLOWED")]
        NotAllowed,

        [XmlEnum("ALLOWED")]
        Allowed,
    }
}
