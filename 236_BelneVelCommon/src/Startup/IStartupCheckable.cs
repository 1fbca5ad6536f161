namespace BelneVel.Common.Startup
{
    /// <summary>
    /// An object whose configuration is checked at start.
    /// </summary>
    public interface IStartupCheckable
    {
        /// <exception cref="StartupCheckFailedException">The check failed.</exception>
        void Check();
    }
}
