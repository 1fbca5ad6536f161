// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public sealed partial class BusyScope
    {
        public BusyScope(bool isIndeterminate, string message, IApplication application)
            : this(isIndeterminate, message, application, false, true)
        {
        }
    }
}
