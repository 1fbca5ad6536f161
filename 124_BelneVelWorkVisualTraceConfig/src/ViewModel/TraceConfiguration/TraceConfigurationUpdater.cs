/*
 * Applies update instructions in place to a loaded user-specific trace configuration. Channel
 * instructions change each module's channel list and rate, and then feature-trigger instructions
 * delete matching triggers. Update rejects other configuration types up front. Any exception
 * during the two passes is logged and reported as an error result instead of propagating. The
 * result carries the changed container only when both passes finish.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
    using DataContracts;
    using DataContracts.Enums;
    using DataContracts.Model.Configuration;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.Logging;
    using Adapters;
    using JetBrains.Annotations;
    using OperationContracts;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SmartHMI.Trace.util;

    /// <summary>
    /// This class holds methods to apply changes to the trace configuration within the WorkVisual integration.
    /// </summary>
    public class TraceConfigurationUpdater : ITraceConfigurationUpdater
    {
        /// <inheritdoc />
        public TraceConfigurationUpdateResult Update([NotNull]ConfigurationContainer loadedConfiguration, [NotNull]IEnumerable<TraceConfigUpdateInstruction> updateInstructions)
        {
            if (loadedConfiguration == null)
            {
                throw new ArgumentNullException("loadedConfiguration");
            }

            if (updateInstructions == null)
            {
                throw new ArgumentNullException("updateInstructions");
            }

            var result = new TraceConfigurationUpdateResult();

            // Other configuration types are left untouched. The result then has HasErrors set and
            // no adapter.
            if (loadedConfiguration.ConfigInfo.TraceConfigurationType != TraceConfigurationType.UserSpecific)
            {
                result.HasErrors = true;
                result.Messages.Add(UpdateResultMessageKey.LandaliaConfigurationTypeNotUserSpecific);
                return result;
            }

            try
            {
                // Materialised once because both passes enumerate the instructions.
                var traceConfigUpdateInstructions = updateInstructions.ToList();
                // Changes go straight into loadedConfiguration. If the trigger pass throws, the
                // channel changes already made stay in the container even though the result
                // reports an error.
                UpdateChannels(loadedConfiguration, traceConfigUpdateInstructions);
                UpdateTriggers(loadedConfiguration, traceConfigUpdateInstructions);

                result.TraceConfigurationAdapter = loadedConfiguration;
            }
            catch (Exception ex)
            {
                 result.HasErrors = true;
                 result.Messages.Add(UpdateResultMessageKey.ErrorOnUpdateConfiguration);
                 DebugLogger.WriteError(ex);
            }
            

            return result;
        }

        /// <summary>
        /// A methods which updates the triggers.
        /// </summary>
        /// <param name="loadedConfiguration">All data regarding the configuration.</param>
        /// <param name="traceConfigUpdateInstructions">All instructions containing the update instructions.</param>
        private static void UpdateTriggers(
            [NotNull]ConfigurationContainer loadedConfiguration,
            [NotNull]IEnumerable<TraceConfigUpdateInstruction> traceConfigUpdateInstructions)
        {
            // Only feature-trigger instructions are used here. Every trigger whose module name and
            // ID both match an instruction is removed, and no match removes nothing.
            var featureTriggerAdapters = traceConfigUpdateInstructions.OfType<TraceConfigUpdateInstructionFeatureTriggerAdapter>();

            foreach (var currentConfigUpdateInstruction in featureTriggerAdapters)
            {
                // The matches are copied into a list first, so the trigger collection is not
                // changed while it is being enumerated.
                var triggersToRemove = loadedConfiguration.TraceConfiguration.Triggers.Where(trigger =>
                        trigger.ModuleName == currentConfigUpdateInstruction.ModuleName && trigger.ID == currentConfigUpdateInstruction.TriggerId)
                        .ToList();

                foreach (var trigger in triggersToRemove)
                {
                    loadedConfiguration.TraceConfiguration.Triggers.Remove(trigger);
                }
            }
        }

        private static void UpdateChannels([NotNull] ConfigurationContainer loadedConfiguration, [NotNull] IEnumerable<TraceConfigUpdateInstruction> traceConfigUpdateInstructions)
        {
            // Gathers the channel IDs to add for each module name without its instance selector.
            // This lets the additions be merged once per module after all removals are done.
            var moduleChannelIds = new Dictionary<string, List<int>>();
            var channelDetailsConfigUpdateInstructions = traceConfigUpdateInstructions.OfType<TraceConfigUpdateInstructionChannelDetails>();

            foreach (TraceConfigUpdateInstructionChannelDetails currentConfigUpdateInstruction in channelDetailsConfigUpdateInstructions)
            {
                // Modules are matched by name with the instance selector removed, and the first
                // match wins. A missing module only logs a warning and skips that instruction.
                var traceModule = loadedConfiguration.TraceConfiguration.Modules.Module.FirstOrDefault(
                    module => module.Name.RemoveInstanceSelector() == currentConfigUpdateInstruction.Updated.ModuleName);

                if (traceModule == null)
                {
                    DebugLogger.WriteWarning("General", "Module {0} for channel {1} not found."
                        .FormatInvariant(currentConfigUpdateInstruction.Updated.ModuleName, currentConfigUpdateInstruction.Updated.Name));
                    continue;
                }

                var traceModuleName = traceModule.Name.RemoveInstanceSelector();

                currentConfigUpdateInstruction.IdsToRemove.ForEach((channel) => traceModule.Channel.Remove(channel));
                // When several instructions target one module, the rate of the last one is kept.
                traceModule.Rate = currentConfigUpdateInstruction.Updated.Rate;

                if (moduleChannelIds.ContainsKey(traceModuleName))
                {
                    moduleChannelIds[traceModuleName].AddRange(currentConfigUpdateInstruction.IdsToAdd);
                }
                else
                {
                    moduleChannelIds.Add(traceModuleName, currentConfigUpdateInstruction.IdsToAdd);
                }
            }

            // Example: a module holding channels 3 and 1, with 2 and 3 to add, ends with 1, 2, 3.
            // Because removals ran first, an ID that is both removed and added ends up present.
            foreach (var moduleChannelIdList in moduleChannelIds)
            {
                // First cannot fail here because each key came from a module that was found in the
                // first loop.
                var module = loadedConfiguration.TraceConfiguration.Modules.Module.First(
                    module1 => module1.Name.RemoveInstanceSelector() == moduleChannelIdList.Key);

                var allChannels = moduleChannelIdList.Value;
                allChannels.AddRange(module.Channel);

                module.Channel.Clear();

                // Duplicates are dropped and IDs are sorted ascending.
                module.Channel.AddRange(allChannels.Distinct().OrderBy(x => x));
            }
        }
    }
}
