// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>A tab control of the layout, holding its pages.</summary>
    public class Tab : LayoutElement
    {
        public List<TabPage> TabPages { get; } = new List<TabPage>();
    }
}
