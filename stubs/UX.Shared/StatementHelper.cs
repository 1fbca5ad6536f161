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

        /// <summary>
        /// The executor of the robot whose program the host's program editor shows (of the robot of the statement
        /// when one is given). The host window is not here: with a statement, its routine's executor; else none.
        /// </summary>
        public static object GetActiveExecutor(IStatement statement, bool includeExternal)
        {
            return statement?.ParentScope is IRoutine routine ? routine.Program?.Executor : null;
        }
    }
}
