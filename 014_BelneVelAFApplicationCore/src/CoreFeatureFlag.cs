/*
 * Core feature flags, declared with the FeatureFlags attribute value Snow.
 */
namespace BelneVel.AFApplicationCore
{
    using BelneVel.CoreUtil.FeatureFlags;

    [FeatureFlags("Snow")]
    public enum CoreFeatureFlag
    {
        DisplayActiveFeatureFlagsOnStartup = 0
    }
}
