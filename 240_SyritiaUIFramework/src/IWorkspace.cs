namespace Syritia.UIFramework
{
    /// <summary>
    /// A workspace: a layout of the windows for one kind of work.
    /// </summary>
    public interface IWorkspace
    {
        string SystemName { get; }

        string DisplayName { get; }

        string IconName { get; }

        string ToolTipText { get; }

        /// <summary>
        /// Gets whether the workspace can be chosen.
        /// </summary>
        bool Enabled { get; }
    }
}
