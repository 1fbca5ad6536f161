/*
 * Enum with a single member; BestEffort is 0 and therefore the default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum FrameOffset
    {
        BestEffort
    }
}
