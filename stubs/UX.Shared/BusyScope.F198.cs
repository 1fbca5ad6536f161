// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public partial class BusyScope
    {
        /// <summary>A modal busy dialog, with a cancel button when showCancel is set.</summary>
        public BusyScope(bool isIndeterminate, string message, IApplication application, bool showCancel)
            : this(isIndeterminate, message, application, showCancel, true)
        {
        }
    }
}
