/*
 * The tags fit in a single byte and run from 0 to 19 with no gaps. Because they mark persisted
 * data, changing a number would change how stored properties are read back.
 */
namespace BelneVel.Dtms.Base.Persistency
{
    /// <summary>
    /// Type tag of a persisted property.
    /// </summary>
    internal enum PropertyType : byte
    {
        ISerializable = 0,
        ArrayOfBytes = 1,
        String = 2,
        Null = 3,
        List = 4,
        Dictionary = 5,
        Class = 6,
        Byte = 7,
        SByte = 8,
        Bool = 9,
        Short = 10,
        UShort = 11,
        Int = 12,
        UInt = 13,
        Long = 14,
        ULong = 15,
        Float = 16,
        Double = 17,
        Char = 18,
        ReadOnlyCollection = 19
    }
}
