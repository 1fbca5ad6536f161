namespace BelneVel.Trace.Config.ViewModels
{
    /// <summary>
    /// The page of the user view of the trace configuration.
    /// </summary>
    public class UserPageViewModel : ChildViewModel
    {
        public UserPageViewModel(TraceConfigBaseViewModel parent)
            : base(parent)
        {
        }
    }
}
