namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage
{
    using System;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    using JetBrains.Annotations;

    /// <summary>
    /// The GroupChannelsCommand.
    /// </summary>
    public class GroupChannelsCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the configuration service provider <see cref="ITraceConfigurationServiceProvider"/>.
        /// </summary>
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        /// <summary>
        /// Holds a reference to the view model for the user page <see cref="IUserPageViewModel"/>.
        /// </summary>
        [NotNull]
        private readonly IUserPageViewModel userPageViewModel;

        /// <summary>
        /// Holds the lazily requested channel manager.
        /// </summary>
        private IChannelManager channelManager;

        #endregion Fields

        #region Private Properties

        /// <summary>
        /// Gets the service <see cref="IChannelManager"/> from request.
        /// </summary>
        private IChannelManager ChannelManager
        {
            // The service is resolved on first use and cached, so building the command does not
            // need the channel manager yet.
            get
            {
                if (this.channelManager == null)
                {
                    this.channelManager = this.traceConfigurationServiceProvider.GetService<IChannelManager>();
                }

                return this.channelManager;
            }
        }

        #endregion Private Properties

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupChannelsCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The user page view model.
        /// </param>
        /// <param name="traceConfigurationServiceProvider">
        /// THe service provider.
        /// </param>
        public GroupChannelsCommand(
            [NotNull] IUserPageViewModel userPageViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (userPageViewModel == null)
            {
                throw new ArgumentNullException("userPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.userPageViewModel = userPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Groups the selected channels.
        /// </summary>
        public override void Execute()
        {
            // The flag is toggled before the refresh because RefreshGroupedChannels reads it to
            // decide whether the list is shown grouped or flat.
            this.userPageViewModel.SelectedChannelsAreGrouped = !this.userPageViewModel.SelectedChannelsAreGrouped;
            UserPageCommandHelper.RefreshGroupedChannels(this.userPageViewModel, this.ChannelManager);
        }
        #endregion Public methods
    }
}
