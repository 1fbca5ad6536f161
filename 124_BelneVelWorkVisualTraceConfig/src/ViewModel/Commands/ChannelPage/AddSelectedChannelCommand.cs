namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    using JetBrains.Annotations;

    /// <summary>
    /// The AddSelectedChannelCommand.
    /// </summary>
    public class AddSelectedChannelCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the configuration service provider.
        /// </summary>
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        /// <summary>
        /// Holds a reference to the view model for the user page.
        /// </summary>
        [NotNull]
        private readonly IUserPageViewModel userPageViewModel;

        /// <summary>
        /// Holds the lazily requested channel manager.
        /// </summary>
        private IChannelManager channelManager;

        /// <summary>
        /// Holds the lazily requested cloner.
        /// </summary>
        private ICloner cloner;

        #endregion Fields

        #region Private Properties

        /// <summary>
        /// Gets the service <see cref="IChannelManager"/> from request.
        /// </summary>
        private IChannelManager ChannelManager
        {
            get
            {
                // The service is resolved on first use and cached. If the provider returns null,
                // it is asked again on the next access.
                if (this.channelManager == null)
                {
                    this.channelManager =
                        this.traceConfigurationServiceProvider.GetService<IChannelManager>();
                }

                return this.channelManager;
            }
        }

        /// <summary>
        /// Gets the service <see cref="ICloner"/> from request.
        /// </summary>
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

        #endregion Private Properties

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSelectedChannelCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The user page view model.
        /// </param>
        /// <param name="traceConfigurationServiceProvider">
        /// The service provider.
        /// </param>
        public AddSelectedChannelCommand(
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
        /// Sets if Channel is available at ddx
        /// </summary>
        public override bool CanExecute()
        {
            // Execute repeats this null check because it can be called without CanExecute being
            // consulted first.
            return this.userPageViewModel.SelectedAvailableChannel != null;
        }

        /// <summary>
        /// Adds the selected channel <see cref="ChannelDetails"/> to the grouped selected channel list.
        /// </summary>
        public override void Execute()
        {
            if (this.userPageViewModel.SelectedAvailableChannel == null)
            {
                return;
            }

            // A selected entry may be a group, so it is first split into single channels before
            // anything is added.
            var addedChannelDetails =
               this.ChannelManager
                   .UngroupChannelDetails(new List<ChannelDetails> { this.userPageViewModel.SelectedAvailableChannel })
                   .ToList();

            var channelDetailsToAdd = new List<ChannelDetails>();

            foreach (var channelDetail in addedChannelDetails)
            {
                // Each channel is cloned before the rate is changed, so the item in the available
                // list keeps its own rate and the added copies are independent of it.
                var addedChannelDetail = this.Cloner.Clone(channelDetail);
                addedChannelDetail.Rate = this.userPageViewModel.SelectedRate;
                channelDetailsToAdd.Add(addedChannelDetail);
            }

            // Adding the channels goes through the helper so they are merged into the grouped
            // selection. The check boxes are refreshed only after that, so they reflect the new
            // list.
            UserPageCommandHelper.AddChannelDetailToGroupedSelectedChannelDetails(this.userPageViewModel, channelDetailsToAdd, this.ChannelManager);

            UserPageCommandHelper.UpdateCheckBoxesFromSelectedChannels(this.userPageViewModel);

            // Parent may be null; in that case the channels are still added but nothing is marked
            // as changed.
            if (this.userPageViewModel.Parent != null)
            {
                this.userPageViewModel.Parent.ConfigChanged = true;
            }
        }
        #endregion
    }
}
