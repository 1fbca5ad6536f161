// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    public partial interface IDockAwareWindowManager
    {
        /// <summary>Shows the screens in dock panes where each one asks to be placed.</summary>
        void ShowDockPanels(IList<IDockableScreen> screens);
    }
}
