/*
 * Numeric codes naming the value types a stored parameter can have.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    public enum SctlParaSgTypeCode
    {
        UInt32 = 0x1,
        UInt32Enum = 0x2,
        Int32 = 0x3,
        Double = 0x5
    }
}
