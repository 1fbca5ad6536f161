/*
 * Contract for stored original path data: Extract takes a snapper path in, ToSnapperPath hands one
 * back, and ClearData resets the stored data.
 */
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData
{
  public interface IOriginalPath
  {
    OriginalPathData OriginalPathData { get; }

    void Extract(ISnapperPath snapperPath);

    void ClearData();

    ISnapperPath ToSnapperPath();
  }
}
