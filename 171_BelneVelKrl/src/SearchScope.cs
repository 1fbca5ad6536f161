/*
 * Lookup range running Local, Module, Global and Ascending; Local is 0 and therefore the default.
 */
namespace BelneVel.Krl
{
    public enum SearchScope
    {
        Local,
        Module,
        Global,
        Ascending
    }
}
