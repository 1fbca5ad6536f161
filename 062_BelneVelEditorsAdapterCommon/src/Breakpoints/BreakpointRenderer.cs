/*
 * Draws a rounded, bordered rectangle behind the breakpoint's line in the text view's background
 * layer. The constructors chain down to the four-argument one, which defaults to a red fill, a
 * dark blue border and a border width of 0.5. Draw looks up the line each time it runs, trims the
 * leading and trailing whitespace, and boxes only the first visual rectangle of the remaining
 * text.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

using BelneVel.Editors.Common;

namespace BelneVel.EditorsAdapter.Common.Breakpoints
{
  public class BreakpointRenderer : IBackgroundRenderer
  {
    private readonly BreakPoint breakpoint;
    private readonly Brush backgroundBrush;
    private readonly Pen borderPen;

    public BreakpointRenderer(BreakPoint breakpoint, Brush backgroundBrush, Brush borderBrush)
      : this(breakpoint, backgroundBrush, borderBrush, 0.5)
    {
    }

    public BreakpointRenderer(BreakPoint breakPoint)
      : this(breakPoint, Brushes.Red, Brushes.DarkBlue)
    {
    }

    public BreakpointRenderer(BreakPoint breakpoint, Brush background, Brush borderBrush, double borderThickness)
    {
      this.breakpoint = breakpoint;

      this.backgroundBrush = background;
      // Freezing makes the brush immutable so it can be reused across renders. This freezes the
      // caller's brush in place and throws if that brush cannot be frozen.
      backgroundBrush.Freeze();

      this.borderPen = new Pen(borderBrush, borderThickness);
      borderPen.Freeze();
    }

    public void Draw(TextView textView, DrawingContext drawingContext)
    {
      // Returns without drawing when the view's TextEditor service is not a LandaliaTextEditor.
      LandaliaTextEditor landaliaTextEditor = textView.Services.GetService(typeof(ICSharpCode.AvalonEdit.TextEditor)) as LandaliaTextEditor;
      if (landaliaTextEditor == null)
      {
        return;
      }

      // GetLineByNumber throws if the breakpoint's line lies outside the document.
      DocumentLine line = landaliaTextEditor.Document.GetLineByNumber(breakpoint.Line);
      // Trims surrounding whitespace. For the line "  PTP P1  " at offset 100, start becomes 102
      // and end becomes 108, so the box fits the statement only.
      int start = TextUtilities.GetWhitespaceAfter(landaliaTextEditor.Document, line.Offset).EndOffset;
      int end = TextUtilities.GetWhitespaceBefore(landaliaTextEditor.Document, line.EndOffset).Offset;
      // A blank or whitespace-only line leaves start at or past end, so nothing is drawn.
      if (start >= end)
      {
        return;
      }

      TextSegment segment = new TextSegment { StartOffset = start, EndOffset = end };
      // Only the first rectangle is used, so a wrapped line gets the box on its first visual row
      // only. With no rectangles at all, an all-zero Rect is passed.
      Rect geometry = BackgroundGeometryBuilder.GetRectsForSegment(textView, segment, false).FirstOrDefault();
      drawingContext.DrawRoundedRectangle(this.backgroundBrush, this.borderPen, geometry, 1, 1);
    }

    public KnownLayer Layer
    {
      get { return KnownLayer.Background; }
    }
  }
}
