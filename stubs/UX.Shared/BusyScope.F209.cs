// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public partial class BusyScope
    {
        /// <summary>A modal busy dialog showing the progress of its steps (see UpdateProgress).</summary>
        public BusyScope(bool showDialog, string message, IApplication application)
            : this(false, message, application, false, showDialog)
        {
        }
    }
}
