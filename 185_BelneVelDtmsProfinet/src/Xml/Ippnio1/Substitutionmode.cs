/*
 * Enum with a single member; NullValue is 0 and therefore the default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum Substitutionmode
    {
        NullValue
    }
}
