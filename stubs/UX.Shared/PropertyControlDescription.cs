// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>A control of a layout page bound to one property of a host object.</summary>
    public class PropertyControlDescription : LayoutElement
    {
        public PropertyTarget TargetProperty { get; set; }
    }
}
