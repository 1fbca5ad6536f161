namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage
{
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    /// <summary>
    /// The RemoveSelectedChannelCommand.
    /// </summary>
    public class RemoveSelectedChannelCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the view model for the user page <see cref="IUserPageViewModel"/>.
        /// </summary>
        private readonly IUserPageViewModel userPageViewModel;

        #endregion Fields

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveSelectedChannelCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The view model to be used.
        /// </param>
        public RemoveSelectedChannelCommand(IUserPageViewModel userPageViewModel)
        {
            this.userPageViewModel = userPageViewModel;
        }

        #endregion Construction and Finalization

        #region Public methods

        /// <summary>
        /// Sets if something is selected.
        /// </summary>
        public override bool CanExecute()
        {
            return this.userPageViewModel.SelectedChannel != null;
        }

        /// <summary>
        /// Removes the selected channel from the GroupedSelectedChannels.
        /// </summary>
        public override void Execute()
        {
            if (this.userPageViewModel.SelectedChannel == null)
            {
                return;
            }

            // Removal compares against the instance held in SelectedChannel, so an item that is
            // equal but is a different object may not be removed.
            this.userPageViewModel.GroupedSelectedChannels.Remove(this.userPageViewModel.SelectedChannel);

            // The check boxes are refreshed only after the removal, so they match the reduced
            // list.
            UserPageCommandHelper.UpdateCheckBoxesFromSelectedChannels(this.userPageViewModel);

            if (this.userPageViewModel.Parent != null)
            {
                this.userPageViewModel.Parent.ConfigChanged = true;
            }
        }
        #endregion Public methods
    }
}
