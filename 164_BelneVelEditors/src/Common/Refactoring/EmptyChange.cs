/*
 * A change bound only to a file path; Perform does nothing, so applying it leaves the document
 * unchanged.
 */
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
  public class EmptyChange : ChangeBase
  {
    public EmptyChange(string filePath)
      : base(filePath)
    {
    }

    public override void Perform(TextDocument document)
    {
    }
  }
}
