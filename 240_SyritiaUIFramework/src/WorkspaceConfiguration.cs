namespace Syritia.UIFramework
{
    /// <summary>
    /// The configuration of a workspace.
    /// </summary>
    public class WorkspaceConfiguration
    {
        public string SystemName { get; set; }

        public string DisplayName { get; set; }

        public string IconName { get; set; }

        public string ToolTipText { get; set; }

        /// <summary>
        /// Gets or sets whether the workspace is active at start.
        /// </summary>
        public bool Default { get; set; }

        public bool Enabled { get; set; }
    }
}
