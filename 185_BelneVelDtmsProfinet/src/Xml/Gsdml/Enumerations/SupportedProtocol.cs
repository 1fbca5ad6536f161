/*
 * Protocols SNMP and LLDP, plus an Unknown member last.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum SupportedProtocol
    {
        SNMP,
        LLDP,

        Unknown
    }
}
