/*
 * Lists the data types a device parameter may have. No member has an explicit value, so Bool is 0
 * and each later member counts up by one in declared order.
 */
namespace BelneVel.SafetyConfig.Common.Descriptions
{
    /// <summary>
    /// Data types of device parameters.
    /// </summary>
    public enum ParameterDataType
    {
        Bool,
        BitString,
        Byte,
        Char,
        Word,
        DWord,
        SInt,
        Int,
        DInt,
        UsInt,
        UInt,
        UDInt,
        Time,
        Date,
        String,
        WString,
        Float,
        Double,
    }
}
