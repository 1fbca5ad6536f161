/*
 * Classifies a value as Data (0), IoPs (1) or IoCs (2), with Data as the default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum Interpretation
    {
        Data,
        IoPs,
        IoCs
    }
}
