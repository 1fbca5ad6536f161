/*
 * A change that records a file, line, column and length but whose Perform leaves the document
 * untouched, so it only describes a location.
 */
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
  public class ChangeDescription : ChangeBase
  {
    public ChangeDescription(string filePath, int line, int column, int length)
      : base(filePath)
    {
      Line = line;
      Column = column;
      Length = length;
    }

    public int Length { get; protected set; }

    public override void Perform(TextDocument document)
    {
    }
  }
}
