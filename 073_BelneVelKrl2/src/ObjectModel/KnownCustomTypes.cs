/*
 * Kinds of user-defined KRL types; Enumeration is an alias of Enum.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public enum KnownCustomTypes
    {
        Unknown = 0,
        Struc = 1,
        Enum = 2,
        Enumeration = Enum
    }
}
