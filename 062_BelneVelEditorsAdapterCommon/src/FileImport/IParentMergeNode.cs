/*
 * Merge tree node that can refresh its own source selection state.
 */
namespace BelneVel.EditorsAdapter.Common.FileImport
{
  internal interface IParentMergeNode
  {
    void UpdateSourceSelected();
  }
}
