// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Asks the host to show the action in its command panel.</summary>
    public class CommandPanelShowMessage
    {
        public CommandPanelShowMessage(ICommandPanelAction action)
        {
            this.Action = action;
        }

        public ICommandPanelAction Action { get; }
    }
}
