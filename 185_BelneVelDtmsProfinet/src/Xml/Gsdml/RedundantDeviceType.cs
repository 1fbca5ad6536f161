/*
 * Redundant device kinds S2, R1 and R2; the default value is S2, zero.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public enum RedundantDeviceType
    {
        S2,
        R1,
        R2
    }
}
