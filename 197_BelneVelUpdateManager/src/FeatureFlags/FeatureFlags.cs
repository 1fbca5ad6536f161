/*
 * Feature flags grouped under Javelin, with a single flag valued zero.
 */
using BelneVel.CoreUtil.FeatureFlags;

namespace BelneVel.UpdateManager.FeatureFlags
{
    [FeatureFlags("Javelin")]
    public enum FeatureFlags
    {
        RolloutPackageUserCredential = 0
    }
}
