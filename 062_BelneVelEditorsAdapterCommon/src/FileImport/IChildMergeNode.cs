/*
 * Merge tree node whose source selection flag can be set.
 */
namespace BelneVel.EditorsAdapter.Common.FileImport
{
  internal interface IChildMergeNode
  {
    void SetSourceSelected(bool value);
  }
}
