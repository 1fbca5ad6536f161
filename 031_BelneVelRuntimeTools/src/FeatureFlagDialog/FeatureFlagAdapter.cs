/*
 * Wraps one feature flag for data binding, passing IsActive and Name straight through to the flag.
 * OriginIsActive records the flag's state at construction so later edits can be compared with it.
 * Changing IsActive also notifies the parent category, whose check state is derived from its
 * flags.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.FeatureFlags;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.FeatureFlagDialog
{
    public class FeatureFlagAdapter : NotifyPropertyChanged
    {
        private readonly FeatureFlagCategory parent;

        public FeatureFlagAdapter([NotNull] FeatureFlag featureFlag, [NotNull] FeatureFlagCategory parent)
        {
            this.FeatureFlag = featureFlag;
            this.parent = parent;
            this.OriginIsActive = featureFlag.IsActive;
        }

        [NotNull]
        public FeatureFlag FeatureFlag { get; }

        public bool IsActive
        {
            get => this.FeatureFlag.IsActive;

            // Notifies on every set, even when the value is unchanged.
            set
            {
                this.FeatureFlag.IsActive = value;
                this.FirePropertyChanged(nameof(this.IsActive));
                // The category's IsActive is computed from all of its flags and stores nothing, so
                // it must be told to re-read.
                this.parent.FirePropertyChanged(nameof(FeatureFlagCategory.IsActive));
            }
        }

        public string Name
        {
            get => this.FeatureFlag.Name;

            set
            {
                this.FeatureFlag.Name = value;
                this.FirePropertyChanged(nameof(this.Name));
            }
        }

        internal bool OriginIsActive { get; }
    }
}
