/*
 * State enum with a single value; Primary is 0 and therefore the default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum DevicePropertyState
    {
        Primary
    }
}
