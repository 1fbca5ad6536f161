/*
 * Toggles the instances of the user page's selected available channel. When that channel reports
 * no instances, only its first active-instance entry is flipped; otherwise the first
 * SelectedAmountOfVisibleInstances entries are all switched on, or all switched off if they were
 * already on. Either path then rebuilds the selected channels through
 * UserPageCommandHelper.UpdateSelectedChannels, using a channel manager and cloner fetched lazily
 * from the service provider, and marks the parent configuration as changed.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage
{
    using System;
    using System.Linq;
    using Contracts;
    using Logic.OperationContracts;
    using CoreUtil.IO;
    using CoreUtil.Windows.Input;
    using JetBrains.Annotations;

    /// <summary>
    /// Determines whether this user has selected a <see cref="IUserPageViewModel.SelectedAvailableChannelWithInstanceInfo"/>.
    /// </summary>
    public class AddAllInstancesForSelectedAvailableChannelCommand : ParameterlessCommandBase
    {
        private readonly IUserPageViewModel userPageViewModel;
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        /// <summary>
        /// Filled on first use by the ChannelManager and Cloner properties and then reused on later
        /// executions.
        /// </summary>
        private IChannelManager channelManager;
        private ICloner cloner;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddAllInstancesForSelectedAvailableChannelCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">The user page.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        public AddAllInstancesForSelectedAvailableChannelCommand(
            [NotNull] IUserPageViewModel userPageViewModel, 
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (userPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(userPageViewModel));
            }

            this.userPageViewModel = userPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        /// <summary>
        /// Asks the service provider only while the cached field is null, so a null result is
        /// requested again on the next access.
        /// </summary>
        private IChannelManager ChannelManager
        {
            get
            {
                if (channelManager == null)
                {
                    channelManager = traceConfigurationServiceProvider.GetService<IChannelManager>();
                }

                return channelManager;
            }
        }

        private ICloner Cloner
        {
            get
            {
                if (cloner != null)
                {
                    return cloner;
                }

                cloner = traceConfigurationServiceProvider.GetService<ICloner>();
                return cloner;
            }
        }

        /// <summary>
        /// Determines whether this user has selected a <see cref="IUserPageViewModel.SelectedAvailableChannelWithInstanceInfo"/>.
        /// </summary>
        /// <returns>True if this user has selected a <see cref="IUserPageViewModel.SelectedAvailableChannelWithInstanceInfo"/>; otherwise false.</returns>
        public override bool CanExecute()
        {
            return this.userPageViewModel != null && this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo != null;
        }

        /// <summary>
        /// Adds all possible instances for the selected available channel.
        /// </summary>
        public override void Execute()
        {
            // Execute can be invoked without CanExecute, so the same check is repeated here.
            if (this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo == null)
            {
                return;
            }

            if (this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo.HasNoInstances)
            {
                // A channel without instances still carries one entry in ActiveInstances, and its
                // IsActive flag records whether the channel is selected.
                var activeInstance =
                    this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo.ActiveInstances.FirstOrDefault();

                if (activeInstance != null)
                {
                    activeInstance.IsActive = !activeInstance.IsActive;

                    UserPageCommandHelper.UpdateSelectedChannels(
                        this.userPageViewModel,
                        this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo,
                        this.ChannelManager,
                        this.Cloner);

                    if (this.userPageViewModel.Parent != null)
                    {
                        this.userPageViewModel.Parent.ConfigChanged = true;
                    }
                }

                // Returns early so the bulk toggle below never runs for a channel without
                // instances.
                return;
            }

            // Selection is by Id, not by list position. For example, with 3 visible instances and
            // entries with Ids 1 and 2 active but Id 3 inactive, the result is false, so the loop
            // below switches all three on. If none qualify, All returns true.
            var isAllActive =
                this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo.ActiveInstances
                    .Where(a => a.Id <= this.userPageViewModel.SelectedAmountOfVisibleInstances)
                    .All(a => a.IsActive);

            // Writes by list index 0 to SelectedAmountOfVisibleInstances - 1, so every visible
            // entry gets the same value.
            for (int i = 0; i < userPageViewModel.SelectedAmountOfVisibleInstances; i++)
            {
                this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo.ActiveInstances[i].IsActive =
                    !isAllActive;
            }

            // Runs after the flags are changed so the selected channel list matches the new
            // instance states.
            UserPageCommandHelper.UpdateSelectedChannels(
                this.userPageViewModel,
                this.userPageViewModel.SelectedAvailableChannelWithInstanceInfo,
                this.ChannelManager,
                this.Cloner);

            if (this.userPageViewModel.Parent != null)
            {
                this.userPageViewModel.Parent.ConfigChanged = true;
            }
        }
    }
}
