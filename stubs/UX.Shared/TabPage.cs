// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>A page of a layout tab: its child elements and the property controls on it.</summary>
    public class TabPage : LayoutElement
    {
        public List<PropertyControlDescription> Controls { get; } = new List<PropertyControlDescription>();
    }
}
