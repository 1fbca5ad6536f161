/*
 * Compares the channels saved in a user-specific trace configuration with the channels currently
 * offered and turns each mismatch into an update instruction. Build first checks the loaded
 * configuration type, then asks the subclass for the offered channels and feeds them to
 * BuildInstructions. BuildInstructions walks the subclass's grouped saved channels, tests each
 * against a fixed order of conditions and yields at most one instruction per channel. The
 * subclass's CreateInstruction produces each instruction, and CreateInstructionBase fills in the
 * adjusted copy and the IDs to remove and add.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
    using System;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.IO;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.DataContracts;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

    public abstract class ChannelUpdateInstructionBuilderBase : ITraceConfigUpdateInstructionBuilder
    {
        #region fields       
        private IChannelManager channelManager;
        private ICloner cloner;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly TraceConfigurationViewModel traceConfigurationViewModel;

        #endregion

        #region properties

        /// <summary>
        /// Resolved from the service provider on first use and then cached; a null result is
        /// requested again on the next access.
        /// </summary>
        private IChannelManager ChannelManager => this.channelManager ?? (this.channelManager = this.traceConfigurationServiceProvider.GetService<IChannelManager>());
        
        private ICloner Cloner => this.cloner ?? (this.cloner = this.traceConfigurationServiceProvider.GetService<ICloner>());

        #endregion

        #region constructor

        protected ChannelUpdateInstructionBuilderBase(
            [NotNull] TraceConfigurationViewModel traceConfigurationViewModel, 
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        #endregion constructor


        /// <summary>
        /// Instructions come only from user-specific configurations; with no loaded configuration
        /// info or another type, the result is empty and neither subclass hook is called.
        /// </summary>
        public IEnumerable<TraceConfigUpdateInstruction> Build()
        {
            var loadedConfigurationInfo = this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo;

            if (loadedConfigurationInfo == null || loadedConfigurationInfo.TraceConfigurationType != TraceConfigurationType.UserSpecific)
            {
                return Enumerable.Empty<TraceConfigUpdateInstruction>();
            }

            var availableChannels = this.PrepareAvailableChannels();
            // The returned sequence is lazy, so GetGroupedChannelDetails and every comparison run
            // only when the caller enumerates it.
            return this.BuildInstructions(availableChannels);
        }
        #region methods

        /// <summary>
        /// Called once for each channel that needs an instruction; availableChannel is null when
        /// the module or channel name was not found.
        /// </summary>
        internal abstract TraceConfigUpdateInstructionChannelDetails CreateInstruction(ChannelDetails channelDetails, ChannelDetails availableChannel, UpdateInstructionType updateInstructionType, UpdateInstructionReason updateInstructionReason);
        /// <summary>
        /// Supplies the saved channels that BuildInstructions checks one by one.
        /// </summary>
        internal abstract List<ChannelDetails> GetGroupedChannelDetails();
        /// <summary>
        /// Supplies the offered channels; their module and channel names are what BuildInstructions
        /// matches against.
        /// </summary>
        internal abstract List<ChannelDetails> PrepareAvailableChannels();

        protected TraceConfigUpdateInstructionChannelDetails CreateInstructionBase(ChannelDetails channelDetails, ChannelDetails availableChannel, UpdateInstructionType updateInstructionType, UpdateInstructionReason updateInstructionReason, UpdateChannelDetailsSourceType sourceType)
        {
            var traceConfigUpdateInstruction = new TraceConfigUpdateInstructionChannelDetails(channelDetails.ModuleName, channelDetails.ID, updateInstructionType, updateInstructionReason, sourceType);
            // All ID and range edits below go to Updated, while channelDetails still supplies the
            // IDs to remove.
            traceConfigUpdateInstruction.Updated = this.Cloner.Clone(channelDetails);

            if (availableChannel != null) 
            {
                traceConfigUpdateInstruction.Updated.ID = availableChannel.ID;

                // Start is adjusted before end, so the end check sees the new start. Example:
                // Updated StartID 5 with NumChannels 20 and offered StartID 10, EndID 20 gives
                // StartID 10; then 10 + 20 = 30 > 20 sets EndID to 20.
                if (IsUpdatedStartId(availableChannel, traceConfigUpdateInstruction))
                {
                    traceConfigUpdateInstruction.Updated.StartID = availableChannel.StartID;
                }

                if (IsUpdatedEndId(availableChannel, traceConfigUpdateInstruction))
                {
                    traceConfigUpdateInstruction.Updated.EndID = availableChannel.EndID;
                }
            }

            // The old IDs are listed for every instruction type, but new IDs are only listed for
            // Move and RangeToSmall; Remove instructions add nothing.
            traceConfigUpdateInstruction.IdsToRemove.AddRange(ChannelManager.GetChannelIds(channelDetails));

            if (updateInstructionType == UpdateInstructionType.Move || updateInstructionType == UpdateInstructionType.RangeToSmall)
            {
                traceConfigUpdateInstruction.IdsToAdd.AddRange(ChannelManager.GetChannelIds(traceConfigUpdateInstruction.Updated));   
            }

            return traceConfigUpdateInstruction;
        }

        /// <summary>
        /// Only reached after ShouldBeMoved and IsRangeTooSmall are false, so in practice it
        /// catches a saved channel starting at or past the offered end. Example: offered EndID 100,
        /// saved 120 to 130 gives Remove.
        /// </summary>
        private static bool IsOutOfRange(ChannelDetails availableChannel, ChannelDetails currentChannelDetails)
        {
            return availableChannel.EndID < currentChannelDetails.EndID;
        }

        private static bool IsRangeTooSmall(ChannelDetails availableChannel, ChannelDetails currentChannelDetails)
        {
            // True only when the offered end lies above the saved start and falls short of the
            // saved end.
            return currentChannelDetails.StartID < availableChannel.EndID && availableChannel.EndID < currentChannelDetails.EndID;
        }

        private static bool IsUpdatedEndId(ChannelDetails availableChannel, TraceConfigUpdateInstructionChannelDetails traceConfigUpdateInstruction)
        {
            // True when the channel count laid out from the start would pass the offered end.
            return traceConfigUpdateInstruction.Updated.StartID + traceConfigUpdateInstruction.Updated.NumChannels > availableChannel.EndID;
        }

        private static bool IsUpdatedStartId(ChannelDetails availableChannel, TraceConfigUpdateInstructionChannelDetails traceConfigUpdateInstruction)
        {
            // The start is raised to the offered start only if it lies below both the offered
            // start and the offered end.
            return traceConfigUpdateInstruction.Updated.StartID < availableChannel.StartID && traceConfigUpdateInstruction.Updated.StartID < availableChannel.EndID;
        }

        private static bool ShouldBeMoved(ChannelDetails availableChannel, ChannelDetails currentChannelDetails)
        {
            // Both this check and IsRangeTooSmall need the saved start below the offered end.
            // Because this check runs first, a channel only reaches RangeToSmall when its ID
            // matches the offered ID.
            return availableChannel.ID != currentChannelDetails.ID && (currentChannelDetails.StartID < availableChannel.EndID);
        }

        /// <summary>
        /// Runs as an iterator, so the null check below throws only when enumeration starts, not
        /// when the method is called.
        /// </summary>
        private IEnumerable<TraceConfigUpdateInstruction> BuildInstructions([NotNull] List<ChannelDetails> availableChannels)
        {
            if (availableChannels == null)
            {
                throw new ArgumentNullException("No Channelslist exist.");
            }

            var groupedChannelDetails = this.GetGroupedChannelDetails();
            foreach (var currentChannelDetails in groupedChannelDetails)
            {
                // If no offered channel has the module's name, the channel is removed outright and
                // its name is not checked.
                var matchingModules = availableChannels.Where(c => c.ModuleName == currentChannelDetails.ModuleName).ToList();
                if (!matchingModules.Any())
                {
                    yield return this.CreateInstruction(currentChannelDetails, null, UpdateInstructionType.Remove, UpdateInstructionReason.ModuleNotFound);
                    continue;
                }

                // The first offered channel in the module with the same name is used; any later
                // duplicates are ignored.
                var availableChannel = matchingModules.FirstOrDefault(c => c.Name == currentChannelDetails.Name);
                if (availableChannel == null)
                {
                    yield return this.CreateInstruction(currentChannelDetails, null, UpdateInstructionType.Remove, UpdateInstructionReason.ChannelNotFound);
                    continue;
                }
                // First throws InvalidOperationException if no available trace feature has the
                // module's name.
                var traceFeatureDetail = this.traceConfigurationViewModel.AvailableTraceFeatures
                    .First(traceFeature => traceFeature.TraceFeature.Name == availableChannel.ModuleName);
                if (!traceFeatureDetail.TraceFeature.Rates.Contains(currentChannelDetails.Rate))
                {
                    yield return this.CreateInstruction(currentChannelDetails, availableChannel, UpdateInstructionType.Remove, UpdateInstructionReason.RateNotFound);
                    continue;
                }

                // The order of these checks decides the reason. Example: saved ID 3, start 10,
                // offered ID 4, EndID 40 gives Move with StartIdDifferent.
                if (ShouldBeMoved(availableChannel, currentChannelDetails))
                {
                    yield return this.CreateInstruction(currentChannelDetails, availableChannel, UpdateInstructionType.Move, UpdateInstructionReason.StartIdDifferent);
                    continue;
                }

                // Example with equal IDs: saved 10 to 50 and offered EndID 40 gives RangeToSmall.
                if (IsRangeTooSmall(availableChannel, currentChannelDetails))
                {
                    yield return this.CreateInstruction(currentChannelDetails, availableChannel, UpdateInstructionType.RangeToSmall, UpdateInstructionReason.NumberChannelsToSmall);
                    continue;
                }

                // A channel that passes every check yields no instruction.
                if (IsOutOfRange(availableChannel, currentChannelDetails))
                {
                    yield return this.CreateInstruction(currentChannelDetails, availableChannel, UpdateInstructionType.Remove, UpdateInstructionReason.EndIdOutOfRange);
                }
            }
        }
        #endregion methods

    }
}
