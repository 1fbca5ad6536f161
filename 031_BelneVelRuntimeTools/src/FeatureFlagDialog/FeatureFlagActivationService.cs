/*
 * Allows feature flags to be activated only while the runtime tools component reports a valid
 * domain, reading that state again on each call.
 */
using BelneVel.CoreUtil.FeatureFlags;

namespace BelneVel.RuntimeTools.FeatureFlagDialog
{
    internal class FeatureFlagActivationService : IFeatureFlagActivationService
    {
        private readonly RuntimeToolsComponent runtimeToolsComponent;

        public FeatureFlagActivationService(RuntimeToolsComponent runtimeToolsComponent)
        {
            this.runtimeToolsComponent = runtimeToolsComponent;
        }

        public bool CanActivateFeatureFlags()
        {
            return this.runtimeToolsComponent.IsValidDomain;
        }
    }
}
