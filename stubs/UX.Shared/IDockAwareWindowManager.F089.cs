// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    public partial interface IDockAwareWindowManager
    {
        /// <summary>Raised when a docked screen is shown or hidden.</summary>
        event EventHandler ScreenVisibilityChanged;
    }
}
