/*
 * Teach action bound to a Landalia path statement that exposes its snapper pipeline read-only and
 * a settable path creator.
 */
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
  public interface IPathRayTeachAction : IStatementTeachAction<ILandaliaPathStatement>
  {
    IPathSnapperPipeline Pipeline { get; }

    IPathCreator PathGenerator { get; set; }
  }
}
