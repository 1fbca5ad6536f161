/*
 * SrtTransport is 0 and therefore the default; UdpTransport is 1.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum TransportProtocol
    {
        SrtTransport,
        UdpTransport
    }
}
