// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's program editor pane: asks its selectors for the editors of the selected robot.</summary>
    public interface IProgramEditorParentViewModel
    {
        event EventHandler ActiveProgramEditorChanged;

        IList<IRobotProgramEditorSelector> EditorSelectors { get; }
    }
}
