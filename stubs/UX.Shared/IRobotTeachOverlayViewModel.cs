// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's teach overlay of a robot; its selectors edit the actions it offers.</summary>
    public interface IRobotTeachOverlayViewModel
    {
        IList<IExecutorActionSelector> ActionSelectors { get; }
    }
}
