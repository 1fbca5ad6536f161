/*
 * Checks each currently selected trigger against the parent view model's available trace features.
 * A Remove instruction is yielded for each trigger whose module is gone, whose trigger name is
 * gone, or whose four parameter names differ; matching triggers yield nothing. Build is an
 * iterator, so the groups are flattened and read only when enumeration starts, not when Build is
 * called.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using BelneVel.Contracts.Trace;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
    internal class TriggerPageUpdateInstructionBuilder : ITraceConfigUpdateInstructionBuilder
    {
        public TriggerPageUpdateInstructionBuilder(ITriggerPageViewModel triggerPageViewModel)
        {
            this.triggerPageViewModel = triggerPageViewModel;
        }

        #region Implementation of ITraceConfigUpdateInstructionBuilder

        public IEnumerable<TraceConfigUpdateInstruction> Build()
        {
            List<FeatureTriggerAdapter> featureTriggers = triggerPageViewModel.GroupedSelectedTriggers.SelectMany(gt => gt.FeatureTriggerAdapters).ToList();
            ObservableCollection<TraceFeatureDetail> newFeatureDetails = triggerPageViewModel.Parent.AvailableTraceFeatures;
            foreach (FeatureTriggerAdapter currentTrigger in featureTriggers)
            {
                // The module is matched by exact, case-sensitive name equality, unlike the
                // case-insensitive lookup used when the page is loaded.
                TraceFeatureDetail matchingNewFeatureDetail = newFeatureDetails.FirstOrDefault(detail => detail.TraceFeature.Name == currentTrigger.ModuleName);
                if (matchingNewFeatureDetail == null)
                {
                    yield return new TraceConfigUpdateInstructionFeatureTriggerAdapter(currentTrigger.ModuleName, currentTrigger.Name,
                        currentTrigger.FeatureTrigger.ID, UpdateInstructionType.Remove, UpdateInstructionReason.ModuleNotFound);
                    continue;
                }

                // A non-zero ID is looked up by trigger name, not by ID. For ID 0, a trigger is
                // built from the adapter's own ID and name with four empty parameter names. Such a
                // trigger is never reported as not found, and it passes the parameter check only
                // if all four of the adapter's parameter names are empty.
                FeatureTrigger matchingNewTrigger = currentTrigger.FeatureTrigger.ID != 0
                    ? matchingNewFeatureDetail.TraceFeature.Triggers.Trigger.FirstOrDefault(tri => tri.Name == currentTrigger.Name)
                    : new FeatureTrigger { ID = currentTrigger.FeatureTrigger.ID, Name = currentTrigger.FeatureTrigger.Name, Param1 = new Param { Name = string.Empty }, Param2 = new Param { Name = string.Empty }, Param3 = new Param { Name = string.Empty }, Param4 = new Param { Name = string.Empty } };

                if (matchingNewTrigger == null)
                {
                    yield return new TraceConfigUpdateInstructionFeatureTriggerAdapter(currentTrigger.ModuleName, currentTrigger.Name, currentTrigger.FeatureTrigger.ID, UpdateInstructionType.Remove, UpdateInstructionReason.TriggerNotFound);
                    continue;
                }
                // Reached only when module and trigger both exist; a parameter rename alone still
                // produces a Remove instruction.
                if (!DoAllParameterNamesMatch(matchingNewTrigger, currentTrigger))
                {
                    yield return new TraceConfigUpdateInstructionFeatureTriggerAdapter(currentTrigger.ModuleName, currentTrigger.Name, currentTrigger.FeatureTrigger.ID, UpdateInstructionType.Remove, UpdateInstructionReason.ParameterMismatch);
                }
            }
        }


        private static bool DoAllParameterNamesMatch(FeatureTrigger matchingNewTrigger, FeatureTriggerAdapter trigger)
        {
            // All four names are compared with ordinal string equality, and the new trigger's four
            // parameters are dereferenced, so each must be non-null.
            return matchingNewTrigger.Param1.Name == trigger.Param1Name
                    && matchingNewTrigger.Param2.Name == trigger.Param2Name
                    && matchingNewTrigger.Param3.Name == trigger.Param3Name
                    && matchingNewTrigger.Param4.Name == trigger.Param4Name;
        }

        #endregion

        readonly ITriggerPageViewModel triggerPageViewModel;
    }
}
