/*
 * Int frame categories numbered from zero. Unknown is the default value and is marked obsolete, so
 * any use of it by name is flagged as obsolete.
 */
namespace BelneVel.Dtms.Profinet.Network
{
    /// <summary>
    /// http://www.heise.de/netze/artikel/Layer-2-Protokolle-Frame-Formate-im-Detail-2378176.html
    /// </summary>
    public enum ProfinetFrameType
    {
        [System.Obsolete]
        Unknown,
        TimeSynchronization,
        RealTimeClass3,
        RealTimeClass2,
        RealTimeClass1,
        AcyclicTransmissionHigh,
        AcyclicTransmissionLow,
        DiscoveryAndConfigurationProtocol
    }

}
