/*
 * Address assignment choices; Unknown comes last, so the default value is DCP.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum AddressAssignmentMethod
    {
        DCP,
        DHCP,
        LOCAL,
        Unknown
    }
}
