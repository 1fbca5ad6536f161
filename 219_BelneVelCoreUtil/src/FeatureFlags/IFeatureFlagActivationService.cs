/*
 * Declares one yes-or-no check of whether feature flags may be activated.
 */
namespace BelneVel.CoreUtil.FeatureFlags
{
    public interface IFeatureFlagActivationService
    {
        bool CanActivateFeatureFlags();
    }
}
