namespace Syritia.UIFramework
{
    /// <summary>
    /// Marks a control shown in a control bar (docked tool window).
    /// </summary>
    public interface IControlBarControl
    {
        /// <summary>
        /// Called by the user interface once the control has its site (which serves the framework's services) and
        /// its control bar frame.
        /// </summary>
        void Initialize();
    }
}
