// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's material picker (combo box of the layout's materials).</summary>
    public class MaterialEditor : Control
    {
    }
}
