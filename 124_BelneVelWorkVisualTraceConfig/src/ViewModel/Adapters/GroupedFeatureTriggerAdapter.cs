using System.Collections.Generic;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>Selected triggers of one module and name shown as one entry.</summary>
    public class GroupedFeatureTriggerAdapter : CanExecuteEnabledPropertyChangedNotifier
    {
        /// <summary>Initializes a new instance of the <see cref="GroupedFeatureTriggerAdapter" /> class.</summary>
        /// <param name="featureTriggerAdapters">The triggers of the group; the first one names it.</param>
        public GroupedFeatureTriggerAdapter(List<FeatureTriggerAdapter> featureTriggerAdapters)
        {
            this.FeatureTriggerAdapters = featureTriggerAdapters ?? new List<FeatureTriggerAdapter>();
        }

        /// <summary>Gets the triggers of the group.</summary>
        public List<FeatureTriggerAdapter> FeatureTriggerAdapters { get; private set; }

        /// <summary>Gets the module name of the group.</summary>
        public string ModuleName => this.FeatureTriggerAdapters.FirstOrDefault()?.ModuleName;

        /// <summary>Gets the trigger name of the group.</summary>
        public string Name => this.FeatureTriggerAdapters.FirstOrDefault()?.Name;

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Join("; ", this.FeatureTriggerAdapters.Select(t => t.ToString()));
        }
    }
}
