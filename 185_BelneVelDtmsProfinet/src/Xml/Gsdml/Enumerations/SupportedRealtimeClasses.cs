/*
 * Real-time classes; Unknown is first, so it is the zero default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum SupportedRealtimeClasses
    {
        Unknown,
        RT_CLASS_UDP,
        RT_CLASS_1,
        RT_CLASS_2,
        RT_CLASS_3
    }
}
