/*
 * Maps four real-time texts, three RTC classes and one UDP class, to interface values; Unknown is
 * the XML-ignored zero default.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum RealTimeControllerInterface
    {
        [XmlIgnore]
        Unknown =0,

        [XmlEnum("RT_CLASS1_RTC")]
        RtcClass1,

        [XmlEnum("RT_CLASS2_RTC")]
        RtcClass2,

        [XmlEnum("RT_CLASS3_RTC")]
        RtcClass3,

        [XmlEnum("RT_CLASS1_UDP")]
        UdpClass1,
    }
}
