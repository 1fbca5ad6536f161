// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    /// <summary>The item container of a node in the host's tree view.</summary>
    public class TreeNodeViewEx : ContentControl
    {
        public TreeNodeEx Node => this.DataContext as TreeNodeEx;
    }
}
