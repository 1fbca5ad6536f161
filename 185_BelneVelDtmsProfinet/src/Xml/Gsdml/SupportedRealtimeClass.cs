/*
 * Unknown is zero, so each ClassN member has the value N; for example Class3 is 3.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public enum SupportedRealtimeClass
    {
        Unknown,
        Class1,
        Class2,
        Class3
    }
}
