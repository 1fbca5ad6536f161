// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Asks the host to close the action's command panel.</summary>
    public class CommandPanelHideMessage
    {
        public CommandPanelHideMessage(ICommandPanelAction action)
        {
            this.Action = action;
        }

        public ICommandPanelAction Action { get; }
    }
}
