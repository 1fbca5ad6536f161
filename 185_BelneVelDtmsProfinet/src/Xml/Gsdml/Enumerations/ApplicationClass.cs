/*
 * Application classes a GSDML description can name, each tagged with a SupportedVersion GSDML
 * value except Unknown.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum ApplicationClass
    {
        [SupportedVersion(GSDML.V2_3)]
        Isochronous,

        [SupportedVersion(GSDML.V2_3)]
        ProcessAutomation,

        [SupportedVersion(GSDML.V2_31)]
        HighPerformance,

        [SupportedVersion(GSDML.V2_31)]
        FunctionalSafety,

        [SupportedVersion(GSDML.V2_32)]
        EnergySaving,

        Unknown
    }
}
