/*
 * Dynamic or Static fragmentation, plus an Unknown member last.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum FragmentationType
    {
        Dynamic,
        Static,

        Unknown
    }
}
