/*
 * Line transformer that paints the breakpoint line's text white, so it stays readable over the red
 * box that BreakpointRenderer draws by default.
 */
using System;
using System.Windows.Media;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.EditorsAdapter.Common.Breakpoints
{
  public class BreakPointColorizer : DocumentColorizingTransformer
  {
    private readonly BreakPoint breakPoint;
    private readonly TextArea textArea;

    public BreakPointColorizer(TextArea textArea, BreakPoint breakPoint)
    {
      if (textArea == null)
      {
        throw new ArgumentNullException("textArea");
      }

      this.textArea = textArea;
      this.breakPoint = breakPoint;
    }

    protected override void ColorizeLine(DocumentLine line)
    {
      // The breakpoint's line is read on every pass, so after a move only the new line is
      // recolored on the next redraw.
      if (line.LineNumber.Equals(this.breakPoint.Line))
      {
        // The arguments are visual columns running from 1 to the line's length. For a 20-character
        // line, columns 1 to 20 turn white and column 0 keeps its color.
        ChangeVisualElements(1, line.EndOffset - line.Offset, element => element.TextRunProperties.SetForegroundBrush(Brushes.White));
      }
    }
  }
}
