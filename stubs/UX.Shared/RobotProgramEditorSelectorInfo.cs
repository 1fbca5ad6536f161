// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>The editors a selector supplies for one component, the one to show first, and an optional extra view.</summary>
    public class RobotProgramEditorSelectorInfo
    {
        public RobotProgramEditorSelectorInfo(IEnumerable<IRobotProgramEditor> editors, IRobotProgramEditor activeEditor, object additionalView)
        {
            Editors = editors.ToList();
            ActiveEditor = activeEditor;
        }

        public IList<IRobotProgramEditor> Editors { get; }

        public IRobotProgramEditor ActiveEditor { get; }
    }
}
