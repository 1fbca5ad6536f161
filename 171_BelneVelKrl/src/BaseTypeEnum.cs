/*
 * Lists the KRL base data types; FRAME, POS and Int are aliases with the same values as Frame, Pos
 * and Integer.
 */
namespace BelneVel.Krl
{
    public enum BaseTypeEnum
    {
        Axis = 0,
        Bool = 1,
        Char = 2,
        E3Axis = 3,
        E6Axis = 4,
        E3Pos = 5,
        E6Pos = 6,
        Frame = 7,
        Integer = 8,
        Pos = 9,
        Real = 10,
        String = 11,
        CallStack = 12,
        Unknown = 13,
        None = 14,
        FRAME = Frame,
        POS = Pos,
        Int = Integer,
    }
}
