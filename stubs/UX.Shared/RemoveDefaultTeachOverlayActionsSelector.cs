// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Removes the host's own (default) teach overlay actions, leaving those of add-ons.</summary>
    public class RemoveDefaultTeachOverlayActionsSelector : IExecutorActionSelector
    {
        public void SelectActions(IBehavior executor, List<IActionItem> currentActions)
        {
            currentActions.RemoveAll(a => a != null && a.GetType().Assembly == typeof(RemoveDefaultTeachOverlayActionsSelector).Assembly);
        }
    }
}
