/*
 * Exposes a workspace configuration's fields through IWorkspace, reading them from the
 * configuration on every access instead of copying them.
 */
namespace Syritia.UIFramework
{
    /// <summary>
    /// A workspace made from its configuration.
    /// </summary>
    public class Workspace : IWorkspace
    {
        private readonly WorkspaceConfiguration configuration;

        public Workspace(WorkspaceConfiguration configuration)
        {
            // There is no null check, so a null configuration fails on the first property read.
            this.configuration = configuration;
        }

        public string SystemName => this.configuration.SystemName;

        public string DisplayName => this.configuration.DisplayName;

        public string IconName => this.configuration.IconName;

        public string ToolTipText => this.configuration.ToolTipText;

        public bool Enabled => this.configuration.Enabled;
    }
}
