/*
 * Forwarding modes Absolute and Relative, plus an Unknown member.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum ForwardingMode
    {
        Absolute,
        Relative,
        
        Unknown
    }
}
