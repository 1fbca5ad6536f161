/*
 * Groups feature flag adapters under a fixed name and derives a three-state check state from them.
 * Setting the state pushes one value to every flag. The adapters call back through
 * FirePropertyChanged so bound views re-read the derived value.
 */
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.FeatureFlagDialog
{
    public class FeatureFlagCategory : NotifyPropertyChanged
    {
        [NotNull]
        public ObservableCollection<FeatureFlagAdapter> FeatureFlags { get; } = new ObservableCollection<FeatureFlagAdapter>();

        public FeatureFlagCategory([NotNull] string name)
        {
            this.Name = name;
        }

        public bool? IsActive
        {
            // True when every flag is active, false when none is, and null when they are mixed;
            // for example flags (true, false) give null. An empty category counts as all active
            // and gives true.
            get => this.FeatureFlags.Any(flag => flag.IsActive) == false || this.FeatureFlags.Any(flag => flag.IsActive == false) == false
                ? new bool?(this.FeatureFlags.All(flag => flag.IsActive))
                : null;

            // Setting null, as a three-state checkbox may, deactivates every flag; each flag's
            // setter then notifies this category again.
            set => this.FeatureFlags.ForEach(flag => flag.IsActive = value ?? false);
        }

        [NotNull]
        public string Name { get; }

        /// <summary>
        /// Lets the category's flags announce a change of the category's derived state (<see cref="IsActive"/>).
        /// </summary>
        internal new void FirePropertyChanged(string propertyName)
        {
            base.FirePropertyChanged(propertyName);
        }
    }
}
