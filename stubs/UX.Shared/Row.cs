// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>A row of the component editor layout.</summary>
    public class Row : LayoutElement
    {
        public List<Column> Columns { get; } = new List<Column>();
    }
}
