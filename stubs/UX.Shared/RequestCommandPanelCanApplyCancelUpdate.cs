// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Asks the command panel to read the action's CanApply and CanCancel again.</summary>
    public class RequestCommandPanelCanApplyCancelUpdate
    {
        public RequestCommandPanelCanApplyCancelUpdate(ICommandPanelAction action)
        {
            this.Action = action;
        }

        public ICommandPanelAction Action { get; }
    }
}
