// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Published on the event aggregator before an action item runs.</summary>
    public class ActionItemExecutingMessage
    {
        public ActionItemExecutingMessage(IActionItem actionItem) => ActionItem = actionItem;

        public IActionItem ActionItem { get; }
    }
}
