namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage
{
    using System.Linq;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    /// <summary>
    /// The RemoveAllSelectedChannelsCommand.
    /// </summary>
    public class RemoveAllSelectedChannelsCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the view model for the user page <see cref="IUserPageViewModel"/>.
        /// </summary>
        private readonly IUserPageViewModel userPageViewModel;

        #endregion Fields

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveAllSelectedChannelsCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The view model to be used.
        /// </param>
        public RemoveAllSelectedChannelsCommand(IUserPageViewModel userPageViewModel)
        {
            this.userPageViewModel = userPageViewModel;
        }
        #endregion Construction and Finalization

        #region Public methods

        /// <summary>
        /// Sets if there are any GroupedSelectedChannels
        /// </summary>
        public override bool CanExecute()
        {
            // Returns false when nothing is selected, which disables the command. It throws if
            // GroupedSelectedChannels is null.
            return this.userPageViewModel.GroupedSelectedChannels.Any();
        }

        /// <summary>
        /// Removes all selected channels
        /// </summary>
        public override void Execute()
        {
            // The check boxes are refreshed after the list is cleared so that none stays ticked
            // for a removed channel.
            this.userPageViewModel.GroupedSelectedChannels.Clear();

            UserPageCommandHelper.UpdateCheckBoxesFromSelectedChannels(this.userPageViewModel);

            if (this.userPageViewModel.Parent != null)
            {
                this.userPageViewModel.Parent.ConfigChanged = true;
            }
        }
        #endregion
    }
}
