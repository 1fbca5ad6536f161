/*
 * Lists real-time classes with values 0 to 3; RtClass1Udp comes last, after RtClass3Rtc.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum RealTimeClass
    {
        RtClass1Rtc,
        RtClass2Rtc,
        RtClass3Rtc,
        RtClass1Udp
    }
}
