// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Asks the host to show a command panel.</summary>
    public class CommandPanelShowMessage
    {
        public CommandPanelShowMessage(ICommandPanelAction commandPanelAction)
        {
            this.CommandPanelAction = commandPanelAction;
        }

        public ICommandPanelAction CommandPanelAction { get; }
    }
}
