/*
 * Upper-case names with mixed-case aliases: Legacy equals LEGACY (0) and Advanced equals ADVANCED
 * (1).
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    public enum StartUpMode
    {
        LEGACY,
        ADVANCED,
        Legacy = LEGACY,
        Advanced = ADVANCED
    }
}
