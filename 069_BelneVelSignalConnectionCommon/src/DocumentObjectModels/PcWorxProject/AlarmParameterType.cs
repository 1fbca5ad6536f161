/*
 * Maps the XML texts DATA_RTA_PDU and UDP_RTA_PDU to alarm parameter types; Unknown is the zero
 * default with no XML text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum AlarmParameterType
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("DATA_RTA_PDU")]
        DataRtaPdu,

        [XmlEnum("UDP_RTA_PDU")]
        UdpRtaPdu,
    }
}
