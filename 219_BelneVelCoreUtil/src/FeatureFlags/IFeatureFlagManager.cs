namespace BelneVel.CoreUtil.FeatureFlags
{
    using System.Collections.Generic;

    public interface IFeatureFlagManager
    {
        /// <summary>
        /// Whether a flag's state was changed since the program started.
        /// </summary>
        bool IsDirty { get; }

        IEnumerable<FeatureFlag> GetAvailableFeatureFlags();

        void SetFeatureState(FeatureFlag featureFlag, bool isActive);
    }
}
