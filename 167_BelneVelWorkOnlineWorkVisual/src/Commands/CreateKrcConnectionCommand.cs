/*
 * Starts a new connection from the repository tree. The command is enabled only while the
 * component has a repository tree, a valid workspace and no clicked node. On execution, the
 * keyboard modifiers held at that moment decide between a folder connection and a KRC connection.
 * The output window logger is fetched lazily and then cached.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System.Windows.Input;
    using Syritia.Components;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Command for creating connections with a KRC.
    /// </summary>
    public class CreateKrcConnectionCommand : Command
    {
        public const string CommandName = "BelneVel.CreateKrcConnection";

        protected readonly WorkOnlineWorkVisualComponent Component;
        private IOutputWindow logger;

        public CreateKrcConnectionCommand(WorkOnlineWorkVisualComponent component)
        {
            Component = component;
            OriginalName = CommandName;
        }

        /// <summary>
        /// The logger is fetched from OutputWindow on first access and kept in the logger field, so
        /// later reads reuse the same instance.
        /// </summary>
        public IOutputWindow TraceLogger => logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnlineWorkVisual"));

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (Component == null || Component.RepositoryTree == null || !Component.IsWorkspaceValid())
            {
                return CommandStates.Disabled;
            }

            // A clicked node disables the command even when the workspace is valid.
            if (Component.RepositoryTree.ClickedNode != null)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Both Ctrl and Shift must be held; Ctrl alone or Shift alone falls through to the KRC
            // path, which does nothing when no device info is found.
            if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) &&
                ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift))
            {
                Component.CreateFolderConnection();
            }
            else
            {
                var deviceInfo = Component.GetDeviceInfo(parameters);
                if (deviceInfo != null)
                {
                    Component.CreateKrcConnection(deviceInfo);
                }
            }
        }
    }
}
