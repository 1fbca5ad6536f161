/*
 * A text holder with a settable Text and a read-only CaretOffset.
 */
namespace BelneVel.AtomsServices.Interfaces.TextEditor
{
  public interface ITextControl
  {
    int CaretOffset { get; }

    string Text { get; set; }
  }
}
