namespace BelneVel.Common.Startup
{
    /// <summary>
    /// A component with an action to run once the application has started.
    /// </summary>
    public interface IHasStartupAction
    {
        void StartupAction();
    }
}
