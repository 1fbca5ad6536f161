/*
 * Contract for building a preview of a snapper path into the statement that is passed in to show
 * it.
 */
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathCreators
{
  public interface IPreviewPathCreator
  {
    void CreatePathPreview(ISnapperPath path, IEnhancedCustomScopeStatement previewPathStatement);
  }
}
