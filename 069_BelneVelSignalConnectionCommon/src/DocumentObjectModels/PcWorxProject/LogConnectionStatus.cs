/*
 * Maps YES, NO and RECONNECT to status values; Unknown is the XML-ignored zero default.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum LogConnectionStatus
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("YES")]
        Yes,

        [XmlEnum("NO")]
        No,

        [XmlEnum("RECONNECT")]
        Reconnect,
    }
}
