using System;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.CustomScopePathStatement;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement
{
  /// <summary>
  /// Path statement taught from geometry edges; it keeps a stored copy of the picked path so the
  /// path can be rebuilt after the root changes.
  /// </summary>
  public interface ILandaliaPathStatement : ICustomPathScopeStatement, IEnhancedCustomScopeStatement, IApproachAxis
  {
    /// <summary>
    /// Raised when curve selection finishes, so listeners can react once the pick is done.
    /// </summary>
    event EventHandler SelectCurveCompletedEvent;

    /// <summary>
    /// Original reference path that is used to create the name properties.
    /// </summary>
    /// <remarks>
    /// The property base path is used in the runtime and has all pose positions in current root coordinate system.
    /// After change of root the path is extracted again so the positions and trafos are updated with the new root trafo.
    /// </remarks>
    IOriginalPath OriginalPath { get; set; }

    /// <summary>
    /// Drops the taught path of this statement.
    /// </summary>
    void ClearPath();

    void SelectCurveCompleted();

    /// <summary>
    /// Teaches the statement from the currently selected path.
    /// </summary>
    void TeachPath();
  }
}
