// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>The property a layout control is bound to: its name and the object that owns it.</summary>
    public class PropertyTarget
    {
        public string Name { get; set; }

        public IPropertyContainer Container { get; set; }
    }
}
