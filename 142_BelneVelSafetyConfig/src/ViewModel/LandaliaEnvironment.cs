/*
 * Host environment kinds; the unassigned members follow on, so Unknown is 6 and VcApplication is
 * 7.
 */
namespace BelneVel.SafetyConfig.ViewModel
{
    public enum LandaliaEnvironment
    {
        Undefined = 0,
        SmartHmi = 1,
        Standalone = 2,
        WorkVisual = 3,
        ProjectGenerator = 4,
        Sim = 5,
        Unknown,
        VcApplication,
    }
}
