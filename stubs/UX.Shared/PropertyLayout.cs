// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>The layout of a component's editor: rows of columns of tab controls (legacy tabs) or free elements.</summary>
    public class PropertyLayout
    {
        public bool UseLegacyTabs { get; set; }

        public List<LayoutElement> Elements { get; } = new List<LayoutElement>();
    }
}
