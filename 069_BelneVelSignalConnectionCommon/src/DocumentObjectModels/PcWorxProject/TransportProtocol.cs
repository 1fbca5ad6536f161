/*
 * Maps SRT_TRANSPORT and UDP_TRANSPORT to protocols; Unknown is the zero default with no XML text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum TransportProtocol
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("SRT_TRANSPORT")]
        Srt,

        [XmlEnum("UDP_TRANSPORT")]
        Udp,
    }
}
