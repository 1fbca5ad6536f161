// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>A column of a layout row, holding tab controls.</summary>
    public class Column : LayoutElement
    {
        public List<Tab> Tabs { get; } = new List<Tab>();
    }
}
