/*
 * Permission flag with NotAllowed at 0, so the default value means not allowed.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum Allowed
    {
        NotAllowed,
        Allowed
    }
}
