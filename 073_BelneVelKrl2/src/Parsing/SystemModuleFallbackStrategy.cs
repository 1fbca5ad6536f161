/*
 * Fallback choice for system modules: none, or LatestDefault.
 */
namespace BelneVel.Krl2.Parsing
{
    public enum SystemModuleFallbackStrategy
    {
        None = 0,
        LatestDefault = 1
    }
}
