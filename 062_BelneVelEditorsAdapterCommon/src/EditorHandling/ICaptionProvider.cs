/*
 * Builds a frame caption from a file path and its read-only state.
 */
namespace BelneVel.EditorsAdapter.Common.EditorHandling
{
  public interface ICaptionProvider
  {
    string GetFrameCaption(string path, bool isReadOnly);
  }
}
