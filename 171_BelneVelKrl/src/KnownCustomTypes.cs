/*
 * Classifies a custom type as a structure, an enumeration or unknown.
 */
namespace BelneVel.Krl
{
    public enum KnownCustomTypes
    {
        Unknown = 0,
        Struc = 1,
        Enum = 2,
    }
}
