// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's expander with a header bar (panel sections).</summary>
    public class ExtendedExpander : Expander
    {
    }
}
