// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's picker of nodes in the 3D view (list of picked nodes).</summary>
    public class SimNode3DPickerView : Control
    {
    }
}
