/*
 * Yes/No flag with Yes at 0, so the default value is Yes rather than No.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum IgnoreFailsafe
    {
        Yes,
        No
    }
}
