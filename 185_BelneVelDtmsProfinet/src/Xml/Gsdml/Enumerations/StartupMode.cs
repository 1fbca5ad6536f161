/*
 * Startup modes Legacy and Advanced, plus an Unknown member.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum StartupMode
    {
        Legacy,
        Advanced,
        
        Unknown
    }
}
