using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathProcessScopeStatement
{
  /// <summary>
  /// Process scope whose first path statement is selected and taught.
  /// </summary>
  public interface IPathProcessScopeStatement : IProcessScopeStatement
  {
    /// <summary>
    /// Selects and teaches the path statement of the scope.
    /// This works only with the first path statement on this scope and ignores any further path statement in this scope.
    /// </summary>
    void SelectAndTeachPathStatement();
  }
}
