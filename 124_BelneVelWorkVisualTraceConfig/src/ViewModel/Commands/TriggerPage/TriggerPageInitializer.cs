/*
 * Loads the trigger page from the loaded trace configuration. Initialize clears the filter and
 * groups, runs the selected trace feature command, and then turns each configured trigger into an
 * adapter that is grouped through TriggerPageCommandHelper. Each configured trigger is resolved to
 * a trace feature by its module name with the instance selector removed (case-insensitive), and
 * then to a trigger by ID. Parameter values are copied for the parameters that have names, and an
 * instance list is taken from the axis ID in the module name. Triggers whose feature or ID cannot
 * be resolved are dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using BelneVel.Contracts.Trace;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.SmartHMI.Trace.util;
using BelneVel.Trace.Config.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
    public class TriggerPageInitializer : ITraceConfigurationViewModelInitializer
    {
        private readonly SelectedTraceFeatureChangedCommand selectedTraceFeatureChangedCommand;
        private readonly TraceConfigurationViewModel traceConfigurationViewModel;
        private readonly ITriggerPageViewModel triggerPageViewModel;

        public TriggerPageInitializer(TraceConfigurationViewModel traceConfigurationViewModel, ITriggerPageViewModel triggerPageViewModel, SelectedTraceFeatureChangedCommand selectedTraceFeatureChangedCommand)
        {
            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.triggerPageViewModel = triggerPageViewModel;
            this.selectedTraceFeatureChangedCommand = selectedTraceFeatureChangedCommand;
            // Fixed at 2 here; the property has no public setter.
            ExecutionOrder = 2;
        }

        public int ExecutionOrder { get; private set; }

        public void Initialize()
        {
            // Reset first so grouping starts from an empty collection and no old filter text hides
            // the loaded triggers.
            Reset();

            selectedTraceFeatureChangedCommand.Execute();
            LoadSelectedTriggersOnTriggerPage(traceConfigurationViewModel, triggerPageViewModel);
        }

        public void Reset()
        {
            // Reset tolerates a null page view model and a null group collection; the load step
            // below does not check for either.
            if (triggerPageViewModel == null)
            {
                return;
            }
            triggerPageViewModel.TriggerFilter = string.Empty;
            if (triggerPageViewModel.GroupedSelectedTriggers != null)
            {
                triggerPageViewModel.GroupedSelectedTriggers.Clear();
            }
        }

        private static void LoadSelectedTriggersOnTriggerPage(TraceConfigurationViewModel traceConfigurationViewModel, ITriggerPageViewModel triggerPageViewModel)
        {
            // Cleared again so that an early return below still leaves the page with no selected
            // triggers.
            triggerPageViewModel.GroupedSelectedTriggers.Clear();

            // A missing container, configuration or trigger list at any level leaves the groups
            // empty.
            if (traceConfigurationViewModel.LoadedConfigurationContainer == null ||
                traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null ||
                traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration.Triggers == null)
            {
                return;
            }
            IEnumerable<FeatureTriggerAdapter> triggers = GetSelectedTriggers(traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration.Triggers, traceConfigurationViewModel.AvailableTraceFeatures, triggerPageViewModel.SelectedChannelsAreGrouped);

            // Null here means the configuration held an empty trigger list.
            if (triggers != null)
            {
                TriggerPageCommandHelper.AddFeatureTriggersToGroupedSelectedTriggers(triggerPageViewModel, triggers);
            }
        }

        private static List<int> GetInstancesFromModuleName(string moduleName)
        {
            // If no axis ID can be read from the module name, the empty list marks the trigger as
            // having no instances, so it is never merged with others; otherwise the list holds
            // exactly that one ID.
            if (!Utilities.TryGetAxisIDFromModuleName(moduleName, out int axisID))
            {
                return new List<int>();
            }

            return new List<int> { axisID };
        }

        private static IEnumerable<FeatureTriggerAdapter> GetSelectedTriggers(List<ConfigurationTrigger> configurationTriggers, ObservableCollection<TraceFeatureDetail> availableTraceFeatures, bool selectedChannelsAreGrouped)
        {
            var selectedTriggers = new List<FeatureTriggerAdapter>();

            if (configurationTriggers == null || !configurationTriggers.Any())
            {
                // Returns null rather than an empty list when there is nothing to convert.
                return null;
            }

            foreach (ConfigurationTrigger configurationTrigger in configurationTriggers)
            {
                // The selector is removed so that a per-axis module name resolves to its base
                // trace feature.
                string moduleNameWithoutInstance = configurationTrigger.ModuleName.RemoveInstanceSelector();
                TraceFeatureDetail traceFeatureDetail = availableTraceFeatures.FirstOrDefault(tf => tf.TraceFeature.Name.Equals(moduleNameWithoutInstance, StringComparison.InvariantCultureIgnoreCase));
                if (traceFeatureDetail == null)
                {
                    continue;
                }
                FeatureTrigger featureTrigger = traceFeatureDetail.TraceFeature.Triggers.GetTriggerById(configurationTrigger.ID);
                if (featureTrigger == null)
                {
                    continue;
                }
                List<int> instances = GetInstancesFromModuleName(configurationTrigger.ModuleName);
                // The adapter is created with an empty string collection; instances are set
                // separately as integers below.
                var featureTriggerAdapter = new FeatureTriggerAdapter(featureTrigger, traceFeatureDetail.TraceFeature.Name, new ObservableCollection<string>());

                // A value is copied only for a parameter the feature declares with a name, and it
                // is formatted with the invariant culture so the text does not depend on the
                // user's locale.
                if (featureTrigger.Param1 != null && !string.IsNullOrEmpty(featureTrigger.Param1.Name))
                {
                    featureTriggerAdapter.Param1Value = configurationTrigger.Param1.ToString(CultureInfo.InvariantCulture);
                }
                if (featureTrigger.Param2 != null && !string.IsNullOrEmpty(featureTrigger.Param2.Name))
                {
                    featureTriggerAdapter.Param2Value = configurationTrigger.Param2.ToString(CultureInfo.InvariantCulture);
                }
                if (featureTrigger.Param3 != null && !string.IsNullOrEmpty(featureTrigger.Param3.Name))
                {
                    featureTriggerAdapter.Param3Value = configurationTrigger.Param3.ToString(CultureInfo.InvariantCulture);
                }
                if (featureTrigger.Param4 != null && !string.IsNullOrEmpty(featureTrigger.Param4.Name))
                {
                    featureTriggerAdapter.Param4Value = configurationTrigger.Param4.ToString(CultureInfo.InvariantCulture);
                }
                featureTriggerAdapter.Instances = instances;

                // Same rule as the helper's grouping: merge only when grouping is on and the
                // adapter has instances.
                if (!selectedChannelsAreGrouped || featureTriggerAdapter.Instances == null || !featureTriggerAdapter.Instances.Any())
                {
                    selectedTriggers.Add(featureTriggerAdapter);
                    continue;
                }

                // Example: trigger X configured for axis 1 and axis 2 becomes one adapter with
                // instances [1, 2].
                var groupBoxItemWithMatchingFeatureTrigger = selectedTriggers.FirstOrDefault(st => st.Name == featureTriggerAdapter.Name && st.ModuleName == featureTriggerAdapter.ModuleName);
                if (groupBoxItemWithMatchingFeatureTrigger != null)
                {
                    // The later adapter is discarded after its instances are added, so only the
                    // first adapter's parameter values are kept.
                    groupBoxItemWithMatchingFeatureTrigger.Instances.AddRange(featureTriggerAdapter.Instances);
                    continue;
                }

                selectedTriggers.Add(featureTriggerAdapter);
            }

            return selectedTriggers;
        }
    }
}
