/*
 * Priority enum with a single member; IoCrPriority is 0 and therefore the default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum CRPriority
    {
        IoCrPriority
    }
}
