/*
 * Adds the channel selected among the available IO channels to the IO page once for each index in
 * the selected index range, then rebuilds the page's channel list. Execute runs the current list
 * through the channel manager's UngroupChannelDetails and replaces or inserts one clone per index.
 * It then regroups the list if the page is grouped, sorts it by module, name and start ID, and
 * refills IOChannels. The channel manager and cloner are fetched from the trace configuration
 * service provider on first use and cached. Afterwards the parent view model, when present, is
 * flagged as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage
{
    public class AddChannelCommand : ParameterlessCommandBase
    {
        #region fields

        private readonly IOPageViewModel ioPageViewModel;

        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        /// <summary>
        /// Starts null and is filled by the ChannelManager property on first read.
        /// </summary>
        private IChannelManager channelManager;

        private ICloner cloner;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddChannelCommand"/> class.
        /// </summary>
        /// <param name="ioPageViewModel">The IO page view model.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        public AddChannelCommand([NotNull] IOPageViewModel ioPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (ioPageViewModel == null)
            {
                throw new ArgumentNullException("ioPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.ioPageViewModel = ioPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Asks the provider only while the field is null, so a null result is requested again on
        /// the next read.
        /// </summary>
        private IChannelManager ChannelManager
        {
            get
            {
                if (this.channelManager == null)
                {
                    this.channelManager = this.traceConfigurationServiceProvider.GetService<IChannelManager>();
                }

                return this.channelManager;
            }
        }

        private ICloner Cloner
        {
            get
            {
                if (this.cloner == null)
                {
                    this.cloner = this.traceConfigurationServiceProvider.GetService<ICloner>();
                }

                return this.cloner;
            }
        }

        #endregion Properties

        #region Overrides

        public override bool CanExecute()
        {
            // Enabled only while an available channel is selected. Execute repeats this check
            // because it can be called without CanExecute.
            return this.ioPageViewModel.SelectedAvailableIOChannel != null;
        }

        public override void Execute()
        {
            if (this.ioPageViewModel.SelectedAvailableIOChannel == null)
            {
                return;
            }

            // The snapshot is taken before IOChannels is cleared further down. It is passed
            // through UngroupChannelDetails so the per-index matching below works on the ungrouped
            // form.
            var availableChannels = this.ioPageViewModel.IOChannels.ToList();
            var availableUngroupedChannels = new List<ChannelDetails>();
            availableUngroupedChannels.AddRange(this.ChannelManager.UngroupChannelDetails(availableChannels));

            // The range is inclusive. With SelectedMinIndex 3 and SelectedMaxIndex 5, three clones
            // are added with StartID/EndID 3, 4 and 5. If min is above max, no channel is added,
            // but the list is still rebuilt and sorted.
            for (var channelCounter = this.ioPageViewModel.SelectedMinIndex; 
                channelCounter <= this.ioPageViewModel.SelectedMaxIndex; 
                channelCounter++)
            {
                var startId = channelCounter;

                // Remove existing from list to add later in correct position(ordered), with updated properties
                var existingChannel =
                    availableUngroupedChannels.FirstOrDefault(c => c.Name == this.ioPageViewModel.SelectedAvailableIOChannel.Name && c.StartID == startId);
                // An entry with the same Name and StartID is dropped, so adding an index twice
                // replaces it rather than duplicating it.
                if (existingChannel != null)
                {
                    availableUngroupedChannels.Remove(existingChannel);
                }

                // Each index gets its own clone, so setting StartID, EndID and Rate does not alter
                // the selected available channel or the other entries.
                var selectedChannel = this.Cloner.Clone(this.ioPageViewModel.SelectedAvailableIOChannel);

                selectedChannel.StartID = channelCounter;
                selectedChannel.EndID = channelCounter;
                selectedChannel.Rate = this.ioPageViewModel.SelectedRate;

                availableUngroupedChannels.Add(selectedChannel);
            }

            // The collection is cleared only after its contents were copied into availableChannels
            // above.
            this.ioPageViewModel.IOChannels.Clear();

            // When the page shows grouped channels, the merged list is regrouped before it is
            // displayed.
            if (this.ioPageViewModel.SelectedChannelsAreGrouped)
            {
                availableUngroupedChannels = 
                    this.ChannelManager.GroupChannelDetails(availableUngroupedChannels).ToList();
            }

            foreach (var channel in 
                availableUngroupedChannels
                    .OrderBy(c => c.ModuleName)
                    .ThenBy(c => c.Name)
                    .ThenBy(c =>c.StartID))
            {
                // Every channel in the selected channel's module gets the selected rate, which
                // keeps one rate per module. IoPageCollector writes only the rate of a module's
                // first channel.
                if (channel.ModuleName == this.ioPageViewModel.SelectedAvailableIOChannel.ModuleName)
                {
                    channel.Rate = this.ioPageViewModel.SelectedRate;
                }

                this.ioPageViewModel.IOChannels.Add(channel);
            }

            if (this.ioPageViewModel.Parent != null)
            {
                this.ioPageViewModel.Parent.ConfigChanged = true;
            }
        }

        #endregion
    }
}
