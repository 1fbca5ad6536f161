/*
 * Five kinds of numbered item, fixed at values zero through four.
 */
namespace BelneVel.SafetyConfig.SafeGridParameters
{
    public enum NumberTypeEnum
    {
        PolyNode = 0,
        Axis = 1,
        Tool = 2,
        RangeMonitoring = 3,
        Sphere = 4,
    }
}
