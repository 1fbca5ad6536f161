/*
 * Lists alarm PDU kinds; ExtDataRtaPdu aliases UdpRtaPdu, so both have value 1 and cannot be told
 * apart.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum AlarmParameterType
    {
        DataRtaPdu,
        UdpRtaPdu,
        ExtDataRtaPdu = UdpRtaPdu
    }
}
