/*
 * Defines four named extended types with explicit integer values 0 through 3.
 */
namespace BelneVel.SafetyConfig.Common.Descriptions
{
    public enum ExtendedType
    {
        Standard = 0,
        Advanced = 1,
        Commissioning = 2,
        Oem = 3
    }
}
