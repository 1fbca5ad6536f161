// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    public partial interface ICommandRegistry
    {
        IEnumerable<ICommandHostPanel> CommandPanels { get; }
    }
}
