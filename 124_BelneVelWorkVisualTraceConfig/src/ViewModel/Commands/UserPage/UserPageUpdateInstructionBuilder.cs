/*
 * Supplies the user-page specifics to ChannelUpdateInstructionBuilderBase. It gathers the
 * available channel details across all available trace features and returns the page's selected
 * channels in grouped form. It also creates instructions tagged with the InstanceModule source
 * type. The channel manager is resolved from the service provider on first use and cached after
 * that.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;
    using BelneVel.SmartHMI.Trace.util;
    using BelneVel.WorkVisual.Trace.Config.DataContracts;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration;
    // ReSharper disable once RedundantUsingDirective

    public class UserPageUpdateInstructionBuilder : ChannelUpdateInstructionBuilderBase
    {
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly TraceConfigurationViewModel traceConfigurationViewModel;
        private readonly IUserPageViewModel userPageViewModel;
        private IChannelManager channelManager;

        public UserPageUpdateInstructionBuilder([NotNull] TraceConfigurationViewModel traceConfigurationViewModel, [NotNull] IUserPageViewModel userPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
            : base(traceConfigurationViewModel, traceConfigurationServiceProvider)
        {
            // These checks run only after the base constructor has already received the same
            // arguments.
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (userPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(userPageViewModel));
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.userPageViewModel = userPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        /// <summary>
        /// On first access, the channel manager is fetched from the service provider and stored.
        /// Later accesses return the stored instance.
        /// </summary>
        private IChannelManager ChannelManager => this.channelManager ?? (this.channelManager = this.traceConfigurationServiceProvider.GetService<IChannelManager>());

        /// <summary>
        /// Iterate through all trace feature details and collect all available channel details.
        /// </summary>
        /// <returns>List of all available <see cref="ChannelDetails"/>.</returns>
        internal override List<ChannelDetails> PrepareAvailableChannels()
        {
            // The result is a flat list that concatenates the channels of every feature. It is
            // empty when no trace features are available.
            var availableInstanceChannels = new List<ChannelDetails>();

            foreach (var allTraceFeatureDetail in this.traceConfigurationViewModel.AvailableTraceFeatures)
            {
                // Each feature is queried with its own Instances list, with grouping set to true
                // and the final flag set to false.
                var instanceChannels = this.ChannelManager.GetChannelDetails(allTraceFeatureDetail.TraceFeature, allTraceFeatureDetail.Instances.ToList(), true, false);
                availableInstanceChannels.AddRange(instanceChannels);
            }

            return availableInstanceChannels;
        }

        internal override TraceConfigUpdateInstructionChannelDetails CreateInstruction(ChannelDetails channelDetails, ChannelDetails availableChannel, UpdateInstructionType updateInstructionType, UpdateInstructionReason updateInstructionReason)
        {
            // Only the source type is fixed here. Everything else is passed through to
            // CreateInstructionBase unchanged.
            return CreateInstructionBase(channelDetails, availableChannel, updateInstructionType, updateInstructionReason, UpdateChannelDetailsSourceType.InstanceModule);
        }

        /// <summary>
        /// get all channel details from view model groupedListChannelDetails
        /// </summary>
        /// <returns> list of channel details</returns>
        internal override List<ChannelDetails> GetGroupedChannelDetails()
        {
            // The channel details of all grouped adapters are flattened into one list.
            var groupedChannels = this.userPageViewModel.GroupedSelectedChannels.SelectMany(detailAdapter => detailAdapter.ChannelDetails).ToList();

            // When the user page holds its selection ungrouped, the flattened list is grouped
            // through the channel manager. Callers therefore receive grouped details either way.
            if (!this.userPageViewModel.SelectedChannelsAreGrouped)
            {
                // to be safe
                groupedChannels = this.ChannelManager.GroupChannelDetails(groupedChannels).ToList();
            }

            return groupedChannels;
        }
    }
}
