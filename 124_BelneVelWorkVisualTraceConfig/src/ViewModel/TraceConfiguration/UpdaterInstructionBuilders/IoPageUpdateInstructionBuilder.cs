/*
 * Supplies the IO page's specifics to ChannelUpdateInstructionBuilderBase.
 * PrepareAvailableChannels recomputes the IO channels offered by the configuration's available
 * trace features. GetGroupedChannelDetails returns the page's selected channels, always in grouped
 * form. CreateInstruction delegates to the base with the IO channel source type. The channel
 * manager is fetched from the service provider on each call that needs it rather than cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.UpdaterInstructionBuilders
{
    internal class IoPageUpdateInstructionBuilder : ChannelUpdateInstructionBuilderBase
    {
        #region fields

        /// <summary>
        /// Supplies the AvailableTraceFeatures that PrepareAvailableChannels reads.
        /// </summary>
        private readonly TraceConfigurationViewModel traceConfigurationViewModel;

        private readonly IIOPageViewModel ioPageViewModel;

        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IoPageUpdateInstructionBuilder"/> class.
        /// </summary>
        /// <param name="traceConfigurationViewModel">The trace configuration view model.</param>
        /// <param name="ioPageViewModel">The IO page view model.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        public IoPageUpdateInstructionBuilder(
            [NotNull] TraceConfigurationViewModel traceConfigurationViewModel,
            [NotNull] IIOPageViewModel ioPageViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
            : base(traceConfigurationViewModel, traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (ioPageViewModel == null)
            {
                throw new ArgumentNullException("ioPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.ioPageViewModel = ioPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Determines the available channels for the view model
        /// </summary>
        internal override List<ChannelDetails> PrepareAvailableChannels()
        {
            // Only the IoChannels of the preparation result are used; its feature configs are
            // ignored.
            return
                IoPageInitializer.PrepareAvailableIOChannels(
                    this.traceConfigurationViewModel.AvailableTraceFeatures,
                    this.traceConfigurationServiceProvider.GetService<IChannelManager>()).IoChannels;
        }

        /// <summary>
        /// Gets the grouped channel details for update instruction
        /// </summary>
        internal override List<ChannelDetails> GetGroupedChannelDetails()
        {
            // ToList gives a separate list, so the caller does not receive the view model's own
            // collection.
            var selectedChannels = this.ioPageViewModel.IOChannels.ToList();

            // Grouped output is returned whatever the page shows. An ungrouped page is grouped
            // here; a grouped page's list is returned as copied.
            if (!this.ioPageViewModel.SelectedChannelsAreGrouped)
            {
                var channelManager = this.traceConfigurationServiceProvider.GetService<IChannelManager>();
                selectedChannels = channelManager.GroupChannelDetails(selectedChannels).ToList();
            }

            return selectedChannels;
        }

        internal override TraceConfigUpdateInstructionChannelDetails CreateInstruction(
            ChannelDetails channelDetails,
            ChannelDetails availableChannel,
            UpdateInstructionType updateInstructionType,
            UpdateInstructionReason updateInstructionReason)
        {
            // The base builds the instruction from the given channels, type and reason; this
            // override only fixes the source type to IoChannel.
            return this.CreateInstructionBase(
                channelDetails,
                availableChannel,
                updateInstructionType,
                updateInstructionReason,
                UpdateChannelDetailsSourceType.IoChannel);
        }

        #endregion
    }
}
