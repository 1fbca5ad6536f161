// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Published on the event aggregator after an action item ran.</summary>
    public class ActionItemExecutedMessage
    {
        public ActionItemExecutedMessage(IActionItem actionItem) => ActionItem = actionItem;

        public IActionItem ActionItem { get; }
    }
}
