/*
 * Compares the loaded trace configuration with what the current project and the trigger, IO and
 * user pages still offer, and produces Remove instructions for triggers and channel IDs that no
 * longer fit. Build is a lazy iterator: it reads the page view models only when enumeration
 * starts, and it yields all trigger instructions before any channel instruction. Each private
 * builder returns an empty list when no configuration is loaded. Module names are reduced with
 * RemoveInstanceSelector and, in this file, compared case-insensitively.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static System.StringComparison;
using JetBrains.Annotations;
using BelneVel.Contracts.Trace;
using BelneVel.SmartHMI.Trace.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
	using TraceConfiguration = BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration;

	public class TraceConfigurationUpdateInstructionBuilder : ITraceConfigUpdateInstructionBuilder
	{
		/// <summary>
		/// Passed through to the helper, which uses it to map channel details to channel IDs.
		/// </summary>
		[NotNull] private readonly IChannelManager channelManager;
		[NotNull] private readonly IIOPageViewModel ioPageViewModel;
		[NotNull] private readonly TraceConfigurationViewModel traceConfigurationViewModel;
		[NotNull] private readonly ITriggerPageViewModel triggerPageViewModel;
		[NotNull] private readonly IUserPageViewModel userPageViewModel;

		public TraceConfigurationUpdateInstructionBuilder(TraceConfigurationViewModel traceConfigurationViewModel,
			ITriggerPageViewModel triggerPageViewModel, IIOPageViewModel ioPageViewModel,
			IUserPageViewModel userPageViewModel, IChannelManager channelManager)
		{
			this.traceConfigurationViewModel = traceConfigurationViewModel;
			this.triggerPageViewModel = triggerPageViewModel;
			this.ioPageViewModel = ioPageViewModel;
			this.userPageViewModel = userPageViewModel;
			this.channelManager = channelManager;
		}

		/// <summary>
		/// Nothing runs until the result is enumerated; enumerating twice repeats the whole
		/// comparison against the view models' state at that time.
		/// </summary>
		public IEnumerable<TraceConfigUpdateInstruction> Build()
		{
			// Flattens the grouped selection into one list of adapters, which the trigger check
			// matches by module name and trigger ID.
			var selectedTriggers =
                triggerPageViewModel.GroupedSelectedTriggers.SelectMany(g => g.FeatureTriggerAdapters).ToList();

			var loadedConfiguration = traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration;

            foreach (var instruction in BuildUpdateInstructionsForTriggers(
				                      traceConfigurationViewModel.AvailableTraceFeatures, loadedConfiguration,
				                      selectedTriggers))
            {
                yield return instruction;
            }
            
            // Channels from the IO page and from the user page are pooled into one list, so for
            // each module the helper sees details from both pages together.
            var selectedChannels = ioPageViewModel.IOChannels.ToList();
			selectedChannels.AddRange(userPageViewModel.GroupedSelectedChannels.SelectMany(g => g.ChannelDetails));

			foreach (var instruction in BuildUpdateInstructionsForChannels(
				                      traceConfigurationViewModel.AvailableTraceFeatures, loadedConfiguration,
				                      selectedChannels, channelManager))
			{
				yield return instruction;
			}

			
		}

		/// <summary>
		/// Builds at most one Remove instruction per stripped module name and reason, and appends
		/// channel IDs to it. For example, two configured modules whose names both reduce to X,
		/// with channels 1,2 and 3, give one ModuleNotFound instruction for X with IDs 1,2,3 when
		/// feature X is no longer available.
		/// </summary>
		private static IEnumerable<TraceConfigUpdateInstructionChannelDetails> BuildUpdateInstructionsForChannels(
			ObservableCollection<TraceFeatureDetail> availableTraceFeatures, TraceConfiguration loadedConfiguration,
			List<ChannelDetails> selectedChannels, IChannelManager channelManager)
		{
			var updateInstructions = new List<TraceConfigUpdateInstructionChannelDetails>();
			if (loadedConfiguration == null) return updateInstructions;
			foreach (var module in loadedConfiguration.Modules.Module)
			{
				var moduleNameWithoutAxis = module.Name.RemoveInstanceSelector(); // removes the "/A1" from module names
				if (availableTraceFeatures.FirstOrDefault(tf =>
					    tf.TraceFeature.Name.Equals(moduleNameWithoutAxis, InvariantCultureIgnoreCase)) == null
				) // module does not exist in current project anymore
				{
					var instruction =
						updateInstructions.FirstOrDefault(i =>
							i.ModuleName.Equals(moduleNameWithoutAxis, InvariantCultureIgnoreCase) && i.Reason ==
							UpdateInstructionReason.ModuleNotFound && i.UpdateInstructionType ==
							UpdateInstructionType.Remove);
					            
					if (instruction == null)
					{
						instruction = new TraceConfigUpdateInstructionChannelDetails(moduleNameWithoutAxis, null,
							UpdateInstructionType.Remove, UpdateInstructionReason.ModuleNotFound,
							UpdateChannelDetailsSourceType.None);
						updateInstructions.Add(instruction);
					}

					// Every configured channel ID of the module goes into the instruction, and the
					// per-channel check below is skipped for it.
					instruction.IdsToRemove.AddRange(module.Channel);
					continue;
				}

				// Only modules whose feature still exists reach this check; the helper returns the
				// configured IDs that the selected channel details do not account for.
				var missingChannels =
					TraceConfigurationUpdateInstructionBuilderHelper
						.GetMissingChannelsFromChannelDetails(module, selectedChannels, channelManager).ToList();
				if (missingChannels.Any())
				{
					var instruction = updateInstructions.FirstOrDefault(i =>
						i.ModuleName.Equals(moduleNameWithoutAxis, InvariantCultureIgnoreCase) && i.Reason ==
						UpdateInstructionReason.ChannelNotFound && i.UpdateInstructionType ==
						UpdateInstructionType.Remove);

					if (instruction == null)
					{
						instruction = new TraceConfigUpdateInstructionChannelDetails(moduleNameWithoutAxis, null,
							UpdateInstructionType.Remove, UpdateInstructionReason.ChannelNotFound,
							UpdateChannelDetailsSourceType.None);
						updateInstructions.Add(instruction);
					}

					instruction.IdsToRemove.AddRange(missingChannels);
				}
			}

			return updateInstructions;
		}

		/// <summary>
		/// Produces one instruction for each configured trigger to drop, without merging. The
		/// reason is ModuleNotFound when the trigger's module feature is gone, otherwise
		/// TriggerNotFound when no selected adapter has the same module name and trigger ID.
		/// Triggers that are still selected produce nothing.
		/// </summary>
		private static IEnumerable<TraceConfigUpdateInstructionFeatureTriggerAdapter>
			BuildUpdateInstructionsForTriggers(ObservableCollection<TraceFeatureDetail> availableTraceFeatures,
				TraceConfiguration loadedConfiguration, List<FeatureTriggerAdapter> selectedTriggers)
		{
			var updateInstructions = new List<TraceConfigUpdateInstructionFeatureTriggerAdapter>();
			if (loadedConfiguration == null) return updateInstructions;
			foreach (var trigger in loadedConfiguration.Triggers)
			{
				var moduleNameWithoutAxis = trigger.ModuleName.RemoveInstanceSelector();
				if (availableTraceFeatures.FirstOrDefault(tf =>
					    tf.TraceFeature.Name.Equals(moduleNameWithoutAxis, InvariantCultureIgnoreCase)) == null)
                {
	                //module in trigger is not in available features
                    updateInstructions.Add(new TraceConfigUpdateInstructionFeatureTriggerAdapter(moduleNameWithoutAxis, string.Empty, trigger.ID, UpdateInstructionType.Remove, UpdateInstructionReason.ModuleNotFound));

                }

                else
                {
	                //trigger not selected anymore
                    var configurationTrigger = trigger;
                    // A trigger is kept only when module name and ID both match; the same ID under
                    // another module does not count.
                    if (selectedTriggers.FirstOrDefault(t =>
                            t.ModuleName.Equals(moduleNameWithoutAxis, InvariantCultureIgnoreCase) &&
                            t.FeatureTrigger.ID == configurationTrigger.ID) == null)
                    {
                        updateInstructions.Add(new TraceConfigUpdateInstructionFeatureTriggerAdapter(moduleNameWithoutAxis, string.Empty, trigger.ID, UpdateInstructionType.Remove, UpdateInstructionReason.TriggerNotFound));

                    }
                }
			}

			return updateInstructions;
		}
	}
}
