using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement
{
    /// <summary>
    /// The path statement inside a process scope (e.g. the seam of an arc weld): a path statement
    /// listed as "ProcessPath", and the process application statement of its scope.
    /// </summary>
    public interface ILandaliaProcessPathStatement : ILandaliaPathStatement, IProcessApplicationStatement
    {
    }
}
