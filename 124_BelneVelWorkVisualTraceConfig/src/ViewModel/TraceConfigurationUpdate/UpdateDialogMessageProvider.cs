/*
 * Turns a flat list of trace-configuration update instructions into the three areas of an update
 * dialog: triggers, IO channels and module instances. GetUpdateAreas sorts the instructions by
 * runtime type and source type, then yields one UpdateAreaAdapter per area in that fixed order.
 * For IO channels and module instances, each instruction is grouped under a module adapter that is
 * found or created by name, and it adds or extends a feature entry with formatted text and a
 * reason. Once all instructions are grouped, each area's change and remove counts are taken from
 * the collected features.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate
{
    /// <summary>
    /// This class provides messages for the different areas of the UpdateDialog.
    /// </summary>
    public class UpdateDialogMessageProvider
        : IUpdateDialogMessageProvider
    {
        /// <inheritdoc />
        public IEnumerable<UpdateAreaAdapter> GetUpdateAreas(IList<TraceConfigUpdateInstruction> traceConfigUpdateInstructions)
        {
            // These LINQ queries are deferred, so they read the caller's list only when each area
            // is built during enumeration.
            var cyclicConfigUpdateInstructionFeatureTriggers = traceConfigUpdateInstructions.OfType<TraceConfigUpdateInstructionFeatureTriggerAdapter>();
            // Both channel filters match on the same type, so a channel instruction whose
            // SourceType is neither IoChannel nor InstanceModule shows up in no area.
            var cyclicConfigUpdateInstructionIoChannels = traceConfigUpdateInstructions.OfType<TraceConfigUpdateInstructionChannelDetails>().Where(channel => channel.SourceType == UpdateChannelDetailsSourceType.IoChannel);
            var cyclicConfigUpdateInstructionModuleInstances = traceConfigUpdateInstructions.OfType<TraceConfigUpdateInstructionChannelDetails>().Where(channel => channel.SourceType == UpdateChannelDetailsSourceType.InstanceModule);

            // Because this is an iterator, nothing runs until the caller enumerates. Each area is
            // built only when it is reached, and an exception from a later area surfaces only
            // after the earlier ones have been yielded.
            yield return UpdateDialogMessageProviderHelper.GetTriggerMessages(cyclicConfigUpdateInstructionFeatureTriggers);
            yield return GetIoChannelMessages(cyclicConfigUpdateInstructionIoChannels);
            yield return GetModuleInstancesMessages(cyclicConfigUpdateInstructionModuleInstances);
        }

        /// <summary>
        /// Creates a message for updating IoChannels when the number of channels is reduced.
        /// </summary>
        /// <param name="updateIoInstructionDetails">Contains the update information concerning the IoChannels.</param>
        /// <param name="updateFeature">This object aggregates the update message.</param>
        private static void AddRangeToSmallIoChannelUpdateFeature(
            TraceConfigUpdateInstructionChannelDetails updateIoInstructionDetails,
            BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.ModuleUpdateAdapter updateFeature)
        {
            // This converts the last kept absolute id into a channel number relative to the array
            // start, then moves one past it. Example: Updated.ID 5 and last id to add 7 give 7 - 4
            // + 1 = 4. Last() throws if IdsToAdd is empty.
            var lastIdInUpdateFeature = updateIoInstructionDetails.IdsToAdd.Last() - (updateIoInstructionDetails.Updated.ID - 1) + 1; // + 1 because Ids start at 1 and not at 0
            // Example: OriginalId 5 and last id to remove 10 give 10 - 4 = 6, so the message reads
            // "Channel 4 - 6". Because OriginalId is nullable, a null value makes this lifted
            // subtraction null.
            var lastIdInOriginalFeature = updateIoInstructionDetails.IdsToRemove.Last() - (updateIoInstructionDetails.OriginalId - 1);

            // The entry always has type Remove and the fixed reason NumberChannelsToSmall,
            // whatever reason the instruction itself carries.
            updateFeature.UpdateFeatures.Add(new BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.FeatureUpdateAdapter("{0} {1} - {2}".FormatInvariant(Properties.Resources.UpdateDialogChannel, lastIdInUpdateFeature, lastIdInOriginalFeature), UpdateInstructionType.Remove)
            {
                Reason = UpdateDialogMessageProviderHelper.GetMessageForUpdateInstructionReason(UpdateInstructionReason.NumberChannelsToSmall)
            });
        }

        /// <summary>
        /// Creates a message for removing IoChannels.
        /// </summary>
        /// <param name="updateIoInstructionDetails">Contains the update information concerning the IoChannels.</param>
        /// <param name="updateFeature">This object aggregates the update message.</param>
        private static void AddRemoveIoChannelUpdateFeature(
            TraceConfigUpdateInstructionChannelDetails updateIoInstructionDetails,
            BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.ModuleUpdateAdapter updateFeature)
        {
            // Except keeps the ids to remove that are not added again, and it also drops
            // duplicates.
            var removedIds = updateIoInstructionDetails.IdsToRemove.Except(updateIoInstructionDetails.IdsToAdd).ToList();

            if (!removedIds.Any())
            {
                // When every removed id is also added again, the list holds only -1, and the range
                // for the message is built from that single value.
                removedIds.Add(-1);
            }
            else
            {
                for (var i = 0; i < removedIds.Count; i++)
                {
                    // Absolute ids are shifted to 1-based positions within the original array.
                    // Example: OriginalId 5 turns ids 6 and 7 into 2 and 3. Without an OriginalId
                    // the ids stay absolute.
                    if (updateIoInstructionDetails.OriginalId.HasValue)
                    {
                        removedIds[i] -= updateIoInstructionDetails.OriginalId.Value - 1;
                    }
                }
            }

            // Only the first element returned by the helper goes into the message. FirstOrDefault
            // yields null if the helper returns nothing.
            var removedIdRange = UpdateDialogMessageProviderHelper.BuildRangeFromListOfIds(removedIds).FirstOrDefault();

            updateFeature.UpdateFeatures.Add(
                new BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.FeatureUpdateAdapter(
                    "{0} {1}".FormatInvariant(Properties.Resources.UpdateDialogChannel, removedIdRange),
                    updateIoInstructionDetails.UpdateInstructionType)
                {
                    Reason = UpdateDialogMessageProviderHelper.GetMessageForUpdateInstructionReason(
                        updateIoInstructionDetails.Reason)
                });
        }

        /// <summary>
        /// Creates a message for moving IoChannels.
        /// </summary>
        /// <param name="updateIoInstructionDetails">Contains the update information concerning the IoChannels.</param>
        /// <param name="updateFeature">This object aggregates the update message.</param>
        private static void AddMoveIoChannelUpdateFeature(
            TraceConfigUpdateInstructionChannelDetails updateIoInstructionDetails, 
            BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.ModuleUpdateAdapter updateFeature)
        {
            // The start ids shown here are the first absolute ids of each list, not relative
            // positions. First() throws on an empty list.
            var idRemovedFirstId = updateIoInstructionDetails.IdsToRemove.First();
            var idAddedFirstId = updateIoInstructionDetails.IdsToAdd.First();

            updateFeature.UpdateFeatures.Add(
                new BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.FeatureUpdateAdapter(
                    "{0} {1} (StartId {2} → {3})".FormatInvariant(Properties.Resources.UpdateDialogChannel, updateIoInstructionDetails.Updated.IDString, idRemovedFirstId, idAddedFirstId),
                    UpdateInstructionType.Move)
                {
                    Reason = UpdateDialogMessageProviderHelper.GetMessageForUpdateInstructionReason(updateIoInstructionDetails.Reason)
                });

            // If the ids count changed after moving an id, it means that, after the moving, some ids were removed at the old id position that have to be removed
            if (updateIoInstructionDetails.IdsToAdd.Count != updateIoInstructionDetails.IdsToRemove.Count)
            {
                // Through this call, one move can add two features to the same module: a Move
                // entry and a Remove entry.
                AddRangeToSmallIoChannelUpdateFeature(updateIoInstructionDetails, updateFeature);
            }
        }

        /// <summary>
        /// Returns the information for adding / removing / moving IoChannels.
        /// </summary>
        /// <param name="updateInstructionChannelDetails">Contains the update instructions concerning the IoChannels.</param>
        private UpdateAreaAdapter GetIoChannelMessages(IEnumerable<TraceConfigUpdateInstructionChannelDetails> updateInstructionChannelDetails)
        {
            var updateIoChannelsAdapter = new UpdateAreaAdapter(UpdateAreaType.IoChannels);
            foreach (var updateIoInstructionDetails in updateInstructionChannelDetails)
            {
                // Modules are matched on both module name and channel array name. Two arrays in
                // the same module therefore get separate adapters.
                var currentModule = updateIoChannelsAdapter.UpdateModules.OfType<BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.ModuleUpdateAdapter>().FirstOrDefault(
                    uc => uc.DisplayName.Equals(updateIoInstructionDetails.ModuleName)
                       && uc.ChannelArrayName.Equals(updateIoInstructionDetails.Updated.Name));

                if (currentModule == null)
                {
                    currentModule = new BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels.ModuleUpdateAdapter(updateIoInstructionDetails.ModuleName)
                    {
                        ChannelArrayName = updateIoInstructionDetails.Updated.Name
                    };
                    updateIoChannelsAdapter.UpdateModules.Add(currentModule);
                }

                // Only Move, RangeToSmall and Remove are handled here.
                switch (updateIoInstructionDetails.UpdateInstructionType)
                {
                    case UpdateInstructionType.Move:
                        AddMoveIoChannelUpdateFeature(updateIoInstructionDetails, currentModule);
                        break;
                    case UpdateInstructionType.RangeToSmall:
                        AddRangeToSmallIoChannelUpdateFeature(updateIoInstructionDetails, currentModule);
                        break;
                    case UpdateInstructionType.Remove:
                        AddRemoveIoChannelUpdateFeature(updateIoInstructionDetails, currentModule);
                        break;
                    default:
                        // Any other instruction type aborts building the whole IO channel area.
                        // Because of the iterator, this reaches the caller while it enumerates the
                        // second area.
                        throw new ArgumentException("No Updateinstruction Type found");
                }
            }

            // Move features count as changes. The remove count adds up the Remove and RangeToSmall
            // features across all modules.
            updateIoChannelsAdapter.ChangeCount = UpdateDialogMessageProviderHelper.GetUpdateFeaturesCount(updateIoChannelsAdapter.UpdateModules, UpdateInstructionType.Move);
            updateIoChannelsAdapter.RemoveCount = UpdateDialogMessageProviderHelper.GetUpdateFeaturesCount(updateIoChannelsAdapter.UpdateModules, UpdateInstructionType.Remove) +
                                                  UpdateDialogMessageProviderHelper.GetUpdateFeaturesCount(updateIoChannelsAdapter.UpdateModules, UpdateInstructionType.RangeToSmall);
            return updateIoChannelsAdapter;
        }

        /// <summary>
        /// Returns the information for adding / removing module instances.
        /// </summary>
        /// <param name="updateInstructionChannelDetails">Contains the update instructions concerning the module instances.</param>
        private UpdateAreaAdapter GetModuleInstancesMessages(IEnumerable<TraceConfigUpdateInstructionChannelDetails> updateInstructionChannelDetails)
        {
            var messageAdapters = new UpdateAreaAdapter(UpdateAreaType.ModuleInstances);

            foreach (var updateModulInstructionDetails in updateInstructionChannelDetails)
            {
                // Unlike the IO channel area, modules here are grouped by module name alone.
                var currentModule = messageAdapters.UpdateModules.OfType<BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.ModuleInstances.ModuleUpdateAdapter>().FirstOrDefault(
                    uc => uc.DisplayName.Equals(updateModulInstructionDetails.ModuleName));

                if (currentModule == null)
                {
                    currentModule = new BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.ModuleInstances.ModuleUpdateAdapter(updateModulInstructionDetails.ModuleName);
                    messageAdapters.UpdateModules.Add(currentModule);
                }

                // Features are grouped by Updated.Name within a module. The first instruction for
                // a name fixes the feature's instruction type and reason; later instructions with
                // that name only add ids to it.
                var currentFeature = currentModule.UpdateFeatures.OfType<BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.ModuleInstances.FeatureUpdateAdapter>().FirstOrDefault(
                    fu => fu.DisplayName.Equals(updateModulInstructionDetails.Updated.Name));

                if (currentFeature == null)
                {
                    currentFeature = new BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.ModuleInstances.FeatureUpdateAdapter(
                        updateModulInstructionDetails.Updated.Name, 
                        updateModulInstructionDetails.UpdateInstructionType)
                    {
                        Reason = UpdateDialogMessageProviderHelper.GetMessageForUpdateInstructionReason(updateModulInstructionDetails.Reason)
                    };
                    currentModule.UpdateFeatures.Add(currentFeature);
                }

                // Instructions without instances leave InstanceIds and InstanceInformation as they
                // were.
                if (updateModulInstructionDetails.Updated.Instances.Count != 0)
                {
                    // InstanceIds accumulates across every instruction for this feature. The
                    // display string is rebuilt from the full list each time, so it always
                    // reflects all instances gathered so far.
                    currentFeature.InstanceIds.AddRange(updateModulInstructionDetails.Updated.Instances);
                    var instanceInformation = UpdateDialogMessageProviderHelper.Join(UpdateDialogMessageProviderHelper.BuildRangeFromListOfIds(currentFeature.InstanceIds), ", ");
                    currentFeature.InstanceInformation = instanceInformation;
                }

                // A start id is recorded only when the instruction has a non-empty IDString.
                if (!string.IsNullOrEmpty(updateModulInstructionDetails.Updated.IDString))
                {
                    // IdsList collects one StartID per such instruction, and IdInformation is
                    // recomputed from the whole list, in the same way as the instance text.
                    currentFeature.IdsList.Add(updateModulInstructionDetails.Updated.StartID);
                    var idsInformation = UpdateDialogMessageProviderHelper.Join(UpdateDialogMessageProviderHelper.BuildRangeFromListOfIds(currentFeature.IdsList), ", ");
                    currentFeature.IdInformation = idsInformation;
                }
            }

            // Here the remove count includes only Remove features, with no RangeToSmall term as in
            // the IO channel area.
            messageAdapters.ChangeCount = UpdateDialogMessageProviderHelper.GetUpdateFeaturesCount(messageAdapters.UpdateModules, UpdateInstructionType.Move);
            messageAdapters.RemoveCount = UpdateDialogMessageProviderHelper.GetUpdateFeaturesCount(messageAdapters.UpdateModules, UpdateInstructionType.Remove);

            return messageAdapters;
        }
    }
}
