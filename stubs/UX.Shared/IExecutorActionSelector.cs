// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Edits the list of actions the host offers for an executor.</summary>
    public interface IExecutorActionSelector
    {
        void SelectActions(IBehavior executor, List<IActionItem> currentActions);
    }
}
