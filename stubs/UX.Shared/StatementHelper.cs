// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public static partial class StatementHelper
    {
        /// <summary>
        /// The scope and index selected in the host's program editor. The host window is not here, so
        /// nothing is selected: null and -1.
        /// </summary>
        public static IStatementScope GetActiveScope(out int selectedIndex)
        {
            selectedIndex = -1;
            return null;
        }
    }
}
