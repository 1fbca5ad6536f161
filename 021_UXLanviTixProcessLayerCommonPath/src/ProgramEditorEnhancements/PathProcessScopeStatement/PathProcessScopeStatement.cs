using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathProcessScopeStatement
{
    /// <summary>
    /// This statement represents a path process scope statement that uses the default path statement.
    /// </summary>
    public class PathProcessScopeStatement : PathProcessScopeStatement<LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement.LandaliaProcessPathStatement>
    {
    }
}
