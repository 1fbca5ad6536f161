namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage
{
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    /// <summary>
    /// Reacts to a changed selected instance to either delete no longer necessary instance 
    /// details, or add empty ones if none are available at the moment.
    /// </summary>
    public class UserPageSelectedInstanceChangedCommand : BelneVel.CoreUtil.Windows.Input.ParameterlessCommandBase
    {
        private readonly IUserPageViewModel userPageViewModel;

        public UserPageSelectedInstanceChangedCommand(IUserPageViewModel userPageViewModel)
        {
            this.userPageViewModel = userPageViewModel;
        }

        public override bool CanExecute()
        {
            return this.userPageViewModel.AvailableChannelsWithInstanceInfo != null;
        }

        public override void Execute()
        {
            // Delegates to the helper, which works on active instances greater than the selected
            // instances.
            UserPageCommandHelper.ResetActiveInstancesGreaterSelectedInstances(this.userPageViewModel);
        }
    }
}
