/*
 * Enum with one value and an alias: CmInitiator equals Initiator, and both are 0.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum ParameterServer
    {
        Initiator,
        CmInitiator = Initiator
    }
}
