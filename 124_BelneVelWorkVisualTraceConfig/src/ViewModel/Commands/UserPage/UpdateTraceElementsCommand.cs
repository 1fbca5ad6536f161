namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage
{
    using System;
    using Adapters;
    using Contracts;
    using Logic.OperationContracts;
    using CoreUtil.IO;
    using CoreUtil.Windows.Input;
    using JetBrains.Annotations;

    /// <summary>
    /// Updates the trace elements for the specified <see cref="ChannelDetailsInstanceInfoAdapter"/>.
    /// </summary>
    public class UpdateTraceElementsCommand : TypedCommandBase<ChannelDetailsInstanceInfoAdapter>
    {
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly IUserPageViewModel userPageViewModel;

        private IChannelManager channelManager;
        private ICloner cloner;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateTraceElementsCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">The user page view model.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        public UpdateTraceElementsCommand(
            [NotNull] IUserPageViewModel userPageViewModel, 
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (userPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(userPageViewModel));
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));
            }

            this.userPageViewModel = userPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        /// <summary>
        /// Resolved lazily on first use and cached, so the service provider is only queried once
        /// per command instance.
        /// </summary>
        private IChannelManager ChannelManager
        {
            get
            {
                if (channelManager == null)
                {
                    channelManager = this.traceConfigurationServiceProvider.GetService<IChannelManager>();
                }

                return channelManager;
            }
        }

        /// <summary>
        /// Same lazy, cached resolution as ChannelManager.
        /// </summary>
        private ICloner Cloner
        {
            get
            {
                if (cloner != null)
                {
                    return cloner;
                }

                cloner = this.traceConfigurationServiceProvider.GetService<ICloner>();
                return cloner;
            }
        }

        /// <summary>
        /// Determines whether the user has selected an available channel.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>True if the user has selected an available channel; otherwise false.</returns>
        public override bool CanExecute(ChannelDetailsInstanceInfoAdapter parameter)
        {
            // The parameter is ignored; the command is enabled whenever the available channel list
            // exists, even if nothing is selected.
            return this.userPageViewModel.AvailableChannelsWithInstanceInfo != null;
        }

        /// <summary>
        /// Updates the trace elements for the specified <see cref="ChannelDetailsInstanceInfoAdapter"/>.
        /// </summary>
        /// <param name="parameter">The specified <see cref="ChannelDetailsInstanceInfoAdapter"/>.</param>
        public override void Execute(ChannelDetailsInstanceInfoAdapter parameter)
        {
            // Active instances beyond the selected count are reset before the selected channels
            // are rebuilt, so the rebuild only sees instances still in range.
            UserPageCommandHelper.ResetActiveInstancesGreaterSelectedInstances(this.userPageViewModel);
            UserPageCommandHelper.UpdateSelectedChannels(this.userPageViewModel, parameter, this.ChannelManager, this.Cloner);

            if (this.userPageViewModel.Parent != null)
            {
                // Any update counts as a user change and marks the parent configuration dirty.
                this.userPageViewModel.Parent.ConfigChanged = true;
            }
        }
    }
}
