/*
 * Toggles whether the IO page shows its channels grouped and rebuilds IOChannels in the new form.
 * Execute flips SelectedChannelsAreGrouped first, snapshots the current list and clears it. It
 * then refills the list from the channel manager's GroupChannelDetails or UngroupChannelDetails
 * result. The channel manager is fetched from the service provider on first use and cached.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage
{
    /// <summary>
    /// Grouping of IO channels
    /// </summary>
    public class GroupChannelsCommand : ParameterlessCommandBase
    {
        #region fields

        private readonly IOPageViewModel ioPageViewModel;

        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        private IChannelManager channelManager;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupChannelsCommand"/> class.
        /// </summary>
        /// <param name="ioPageViewModel">The IO page view model.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        public GroupChannelsCommand([NotNull] IOPageViewModel ioPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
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
        /// Asks the provider only while the field is still null and reuses the result after that.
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

        #endregion Properties

        #region Overrides

        public override void Execute()
        {
            // The flag is flipped before the branch below, so the branch reads the new state: a
            // page that was ungrouped becomes grouped.
            this.ioPageViewModel.SelectedChannelsAreGrouped = !this.ioPageViewModel.SelectedChannelsAreGrouped;

            // ToList copies the entries before Clear empties the collection the copy came from.
            var channelDetails = this.ioPageViewModel.IOChannels.ToList();

            this.ioPageViewModel.IOChannels.Clear();

            // Both branches start from the same snapshot. Unlike AddChannelCommand, this command
            // sets no ConfigChanged flag.
            if (this.ioPageViewModel.SelectedChannelsAreGrouped)
            {
                this.ChannelManager.GroupChannelDetails(channelDetails).ForEach(channel => this.ioPageViewModel.IOChannels.Add(channel));
            }
            else
            {
                this.ChannelManager.UngroupChannelDetails(channelDetails).ForEach(channel => this.ioPageViewModel.IOChannels.Add(channel));
            }
        }

        #endregion
    }
}
