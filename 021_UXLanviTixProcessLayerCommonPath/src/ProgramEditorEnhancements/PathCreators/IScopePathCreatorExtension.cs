/*
 * Pluggable step that takes a snapper path and a statement. Both methods take the same pair, so
 * CanHandle can be asked first whether Execute applies.
 */
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.CustomScopePathStatement;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathProcessScopeStatement;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathCreators
{
  public interface IScopePathCreatorExtension
  {
    /// <summary>
    /// Returning false means this extension does not apply to the given path and statement.
    /// </summary>
    bool CanHandle(ISnapperPath path, IEnhancedCustomScopeStatement pathStatement);

    void Execute(ISnapperPath path, IEnhancedCustomScopeStatement pathStatement);
  }
}
