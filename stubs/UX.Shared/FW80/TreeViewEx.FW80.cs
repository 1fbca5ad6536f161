// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections;

namespace TelveVo.UX.Shared
{
    public partial class TreeViewEx
    {
        /// <summary>The root items the tree shows.</summary>
        public IEnumerable ItemsSource { get; set; }
    }
}
