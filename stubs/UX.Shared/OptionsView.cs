// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    /// <summary>The view of the host's options backstage page (with its "ok" button).</summary>
    public class OptionsView : UserControl
    {
    }
}
