/*
 * Enum with a single member; NoVlanId is 0 and therefore the default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum VLanId
    {
        NoVlanId
    }
}
