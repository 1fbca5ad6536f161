/*
 * Lists three states with Yes at 0, so the default is Yes; No is 1 and Reconnect is 2.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum LogConnectionState
    {
        Yes,
        No,
        Reconnect
    }
}
