// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>An element of the host's component editor layout, holding child elements.</summary>
    public class LayoutElement
    {
        public List<LayoutElement> Children { get; } = new List<LayoutElement>();

        public ElementType ElementType { get; set; }
    }
}
