/*
 * Rebuilds the trigger page's grouped selection list from a flat, ordered list of feature trigger
 * adapters. Adding has two steps. First, the current groups are flattened, and each new adapter
 * either takes the place of the earliest existing adapter with the same name, module and instance
 * text or is appended. Then the group collection is cleared and regrouped. While
 * SelectedChannelsAreGrouped is on, adapters that have instances and share name and module go into
 * one group; otherwise each adapter gets a group of its own. Refresh runs the same rebuild on the
 * current contents, so a change of the grouping flag takes effect.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
    public static class TriggerPageCommandHelper
    {
        public static void AddFeatureTriggerToGroupedSelectedTriggers(ITriggerPageViewModel triggerPageViewModel, FeatureTriggerAdapter featureTriggerAdapterToAdd)
        {
            // Wraps the single adapter in a one-element list so both entry points share the
            // merge-and-regroup path.
            AddFeatureTriggersToGroupedSelectedTriggers(triggerPageViewModel, new List<FeatureTriggerAdapter> { featureTriggerAdapterToAdd });
        }

        public static void AddFeatureTriggersToGroupedSelectedTriggers([NotNull] ITriggerPageViewModel triggerPageViewModel, [NotNull] IEnumerable<FeatureTriggerAdapter> featureTriggersToAdd)
        {
            if (triggerPageViewModel == null)
            {
                throw new System.ArgumentNullException(nameof(triggerPageViewModel));
            }
            if (featureTriggersToAdd == null)
            {
                throw new System.ArgumentNullException(nameof(featureTriggersToAdd));
            }

            // Must run before the Clear below, because it reads the existing groups to find
            // positions for replacements.
            IList<FeatureTriggerAdapter> reorderedFeatureTriggers = AssembleFeatureTriggerAdapters(triggerPageViewModel, featureTriggersToAdd);

            triggerPageViewModel.GroupedSelectedTriggers.Clear();
            // Groups are rebuilt in the merged order, so an adapter's position in the flat list
            // decides which group it joins first.
            BuildGroupedSelectedTriggers(triggerPageViewModel, reorderedFeatureTriggers);
        }

        public static void RefreshGroupedSelectedTriggers(ITriggerPageViewModel triggerPageViewModel)
        {
            // The flat list is taken before clearing; after the Clear, the merge step sees no
            // existing groups and re-adds each adapter in order. Adapters with equal name, module
            // and instance text collapse into the later one, which keeps the earlier one's place.
            List<FeatureTriggerAdapter> reorderedFeatureTriggers = triggerPageViewModel.GroupedSelectedTriggers.SelectMany(g => g.FeatureTriggerAdapters).ToList();

            triggerPageViewModel.GroupedSelectedTriggers.Clear();
            AddFeatureTriggersToGroupedSelectedTriggers(triggerPageViewModel, reorderedFeatureTriggers);
        }

        private static IList<FeatureTriggerAdapter> AssembleFeatureTriggerAdapters(ITriggerPageViewModel triggerPageViewModel, IEnumerable<FeatureTriggerAdapter> featureTriggersToAdd)
        {
            List<FeatureTriggerAdapter> reorderedFeatureTriggers = triggerPageViewModel.GroupedSelectedTriggers.SelectMany(g => g.FeatureTriggerAdapters).ToList();

            foreach (FeatureTriggerAdapter currentFeatureTrigger in featureTriggersToAdd)
            {
                // Match requires equal name, module name and instance text, and takes the first
                // hit in list order.
                FeatureTriggerAdapter oldestMatchingFeatureTriggerInGroupboxItems = reorderedFeatureTriggers.FirstOrDefault(trigger => (trigger.Name == currentFeatureTrigger.Name) && (trigger.ModuleName == currentFeatureTrigger.ModuleName) && (trigger.InstancesString == currentFeatureTrigger.InstancesString));

                if (oldestMatchingFeatureTriggerInGroupboxItems != null)
                {
                    // Example: with [A, B, C] and a new B' matching B, index 1 is read, B is
                    // removed and B' is inserted at 1, giving [A, B', C].
                    int targetPosition = reorderedFeatureTriggers.IndexOf(oldestMatchingFeatureTriggerInGroupboxItems);

                    reorderedFeatureTriggers.Remove(oldestMatchingFeatureTriggerInGroupboxItems);
                    reorderedFeatureTriggers.Insert(targetPosition, currentFeatureTrigger);
                }
                else
                {
                    // Triggers with no counterpart go to the end, after all existing ones.
                    reorderedFeatureTriggers.Add(currentFeatureTrigger);
                }
            }
            return reorderedFeatureTriggers;
        }

        private static void BuildGroupedSelectedTriggers(ITriggerPageViewModel triggerPageViewModel, IEnumerable<FeatureTriggerAdapter> featureTriggers)
        {
            foreach (FeatureTriggerAdapter currentFeatureTriggerAdapter in featureTriggers)
            {
                // When grouping is off, or the adapter has a null or empty instance list, the
                // adapter always gets its own group and is never merged.
                if (!(
                        triggerPageViewModel.SelectedChannelsAreGrouped
                        && currentFeatureTriggerAdapter.Instances != null
                        && currentFeatureTriggerAdapter.Instances.Any()
                    ))
                {
                    triggerPageViewModel.GroupedSelectedTriggers.Add(new GroupedFeatureTriggerAdapter(new List<FeatureTriggerAdapter> { currentFeatureTriggerAdapter }));
                    continue;
                }

                // Groups are matched by name and module only, so adapters that differ just in
                // instances share a group; for example, trigger X on instance 1 and then on
                // instance 2 both end up in one group.
                GroupedFeatureTriggerAdapter groupBoxItemWithMatchingFeatureTrigger = triggerPageViewModel.GroupedSelectedTriggers.FirstOrDefault(st => st.Name == currentFeatureTriggerAdapter.Name && st.ModuleName == currentFeatureTriggerAdapter.ModuleName);
                if (groupBoxItemWithMatchingFeatureTrigger != null)
                {
                    groupBoxItemWithMatchingFeatureTrigger.FeatureTriggerAdapters.Add(currentFeatureTriggerAdapter);
                    continue;
                }

                // The first instance-bearing adapter of a name and module pair opens the group
                // that later matches join.
                triggerPageViewModel.GroupedSelectedTriggers.Add(new GroupedFeatureTriggerAdapter(new List<FeatureTriggerAdapter> { currentFeatureTriggerAdapter }));
            }
        }
    }
}
