/*
 * Flags for character output styles, one bit each so they combine.
 */
namespace BelneVel.Krl
{
    [System.Flags]
    public enum CharacterOutputStyle
    {
        Char = 1,
        Decimal = 2,
        Hex = 4,
        Binary = 8,
    }
}
