/*
 * Untouched is -1, and DataEqual, which has no explicit value, becomes 4.
 */
namespace BelneVel.SafetyConfig.XmlImport
{
    public enum EqualityType
    {
        Untouched = -1,
        Equals = 0,
        Differs = 1,
        Error = 2,
        Filtered = 3,
        DataEqual,
    }
}
