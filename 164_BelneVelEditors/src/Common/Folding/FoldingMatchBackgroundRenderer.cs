/*
 * Highlights the first non-blank text on the start and end lines of the folding the caret is on,
 * and joins the two marks with a dashed vertical line in the background layer. The editor is
 * looked up on the first Draw, which also subscribes to caret moves. Each caret move clears the
 * draw flag and hands a 400 ms delayed action to the invoker; that action sets the flag again and
 * invalidates the background layer, so the highlight shows only after the caret has rested.
 * Dispose unsubscribes from the caret and disposes the invoker.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Rendering;

using BelneVel.Editors.Common.Common;

namespace BelneVel.Editors.Common.Folding
{
    /// <summary>
    /// Underlines the corresponding foldings if one is selected. 
    /// </summary>
    public class FoldingMatchBackgroundRenderer : IBackgroundRenderer, IDisposable
    {
        //=================================================================
        // konstanten

        private const double thickness = 2.0;

        //=================================================================
        // private felder

        private readonly Invoker invoker;
        private readonly Pen pen;
        private readonly Brush solidColorBrush;
        private bool doTheDraw;
        private ICSharpCode.AvalonEdit.TextEditor editor;
        private LandaliaFoldingManager foldingManager;

        //=================================================================
        // initfunktionen

        public FoldingMatchBackgroundRenderer()
        {
            solidColorBrush = new SolidColorBrush(Colors.LightGray) { Opacity = 0.15 };
            // WPF dash lengths are multiples of the pen thickness, so the pattern {1, 1} with
            // thickness 2 gives 2 px dashes and 2 px gaps.
            pen = new Pen(solidColorBrush, thickness) { DashCap = PenLineCap.Flat, DashStyle = new DashStyle(new[] { 1.0, 1.0 }, 0.0) };
            // The action uses editor, which is set only in InitEditor; the caret handler that
            // triggers the action is attached only after editor is set.
            invoker = new Invoker(
                () =>
                {
                    doTheDraw = true;
                    editor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
                },
                TimeSpan.FromMilliseconds(400.0));
        }

        //=================================================================
        // public eigenschaften (IBackgroundRenderer)

        public KnownLayer Layer
        {
            get { return KnownLayer.Background; }
        }

        //=================================================================
        // public funktionen (IBackgroundRenderer, IDisposable)

        public void Dispose()
        {
            // editor stays null if Draw never ran or no TextEditor service was found, and then no
            // handler was attached.
            if (editor != null)
            {
                editor.TextArea.Caret.PositionChanged -= CaretPositionChanged;
            }

            invoker.Dispose();
        }

        //=================================================================
        // public funktionen

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // init the editor
            if (editor == null)
            {
                InitEditor(textView);
                // Without a TextEditor service nothing is drawn, and the lookup is tried again on
                // the next Draw.
                if (editor == null) return;
            }

            // only at correct time
            if (!doTheDraw || editor.SelectionLength > 0) return;

            // init the folding managager
            if (foldingManager == null)
            {
                // The manager is cached after the first successful lookup; if it is missing, the
                // lookup is tried again on the next call.
                foldingManager = textView.Services.GetService(typeof(LandaliaFoldingManager)) as LandaliaFoldingManager;
                if (foldingManager == null) return;
            }

            // get the current line
            var currentLine = textView.Document.GetLineByOffset(editor.CaretOffset);

            // get the folding for the current offset
            LandaliaFoldingSection folding = foldingManager.GetFoldingsAt(currentLine.Offset).FirstOrDefault();
            // If no folding starts at the line offset, a folding that starts later on the same
            // line still counts, but only once the caret is at or past the first non-blank
            // character. Example: for line "    [abc]" at offset 100 with a folding at 104, a
            // caret at 102 gives no match and a caret at 105 selects it.
            if (folding == null)
            {
                var nextFolding = foldingManager.GetNextFolding(currentLine.Offset);
                if (nextFolding != null && nextFolding.StartOffset < currentLine.EndOffset)
                {
                    var wordSegment = GetTheWordToMark(textView.Document, currentLine);
                    if (editor.CaretOffset >= wordSegment.Offset)
                    {
                        folding = nextFolding;
                    }
                }
            }

            // can also be at the end of the folding - evaluate this as matching
            if (folding == null)
            {
                // A folding that ends on the caret line also matches. The loop does not break, so
                // the last matching folding returned by the manager wins.
                foreach (var fold in foldingManager.GetFoldingsContaining(currentLine.Offset))
                {
                    var line = textView.Document.GetLineByOffset(fold.EndOffset);
                    if (line == currentLine)
                    {
                        var wordSegment = GetTheWordToMark(textView.Document, line);
                        if (editor.CaretOffset >= wordSegment.Offset)
                        {
                            folding = fold;
                        }
                    }
                }
            }
            if (folding == null) return;

            // mark the word on the start line
            var startLine = textView.Document.GetLineByOffset(folding.StartOffset);
            // Rect.Empty marks a word that was not measured, which the line-drawing check below
            // relies on.
            Rect startRect = Rect.Empty;
            Rect endRect = Rect.Empty;
            var startTextSegment = GetTheWordToMark(textView.Document, startLine);
            if (startTextSegment != null)
            {
                // For a segment outside the visible lines GetRectsForSegment yields nothing, and
                // FirstOrDefault then returns default(Rect) at (0,0) with zero size. The (0,0)
                // checks below test for exactly this case.
                startRect = BackgroundGeometryBuilder.GetRectsForSegment(textView, startTextSegment).FirstOrDefault();
                drawingContext.DrawRoundedRectangle(solidColorBrush, new Pen(Brushes.Black, 0.0), startRect, 3.0, 1.0);
            }

            // mark the word on the end line
            var endLine = textView.Document.GetLineByOffset(folding.EndOffset);
            var endTextSegment = GetTheWordToMark(textView.Document, endLine);
            if (endTextSegment != null)
            {
                endRect = BackgroundGeometryBuilder.GetRectsForSegment(textView, endTextSegment).FirstOrDefault();
                drawingContext.DrawRectangle(solidColorBrush, new Pen(Brushes.Black, 0.0), endRect);
            }

            // now draw the line between start and end
            if (startRect != Rect.Empty && endRect != Rect.Empty)
            {
                // Both ends are moved 1 px right and 5 px into their boxes, so the dashed line
                // overlaps each mark a little.
                var start = new Point(startRect.BottomLeft.X + 1, startRect.BottomLeft.Y - 5);
                var end = new Point(endRect.TopLeft.X + 1, endRect.TopLeft.Y + 5);
                // the end of the folding is not visible - draw the line down to the bottom
                if (endRect.TopLeft.X == 0.0 && endRect.TopLeft.Y == 0.0)
                {
                    // When the end word is off screen, the line runs from the start mark straight
                    // down to y 100000, far below any visible area.
                    drawingContext.DrawLine(pen, start, new Point(start.X, 100000));
                    return;
                }
                // the start of the folding is not visible - draw the line from the top
                if (startRect.BottomLeft.X == 0.0 && startRect.BottomLeft.Y == 0.0)
                {
                    // When the start word is off screen, the line runs from the top of the view
                    // down to the end mark.
                    drawingContext.DrawLine(pen, new Point(end.X, 0.0), end);
                    return;
                }
                drawingContext.DrawLine(pen, start, end);
            }
        }

        //=================================================================
        // private funktionen

        private void CaretPositionChanged(object sender, EventArgs e)
        {
            // set and invalidate the variable
            doTheDraw = false;

            // at a later time - invalidate the view again
            invoker.CallActionDelayed();
        }

        /// <summary>
        /// Returns a segment from the first non-whitespace character to the end of the line. An
        /// empty or all-whitespace line returns the whole line. Example: "  end" at offset 50 gives
        /// 52..55.
        /// </summary>
        private ISegment GetTheWordToMark(TextDocument document, DocumentLine line)
        {
            var text = document.GetText(line).ToLower(CultureInfo.CurrentCulture);
            for (int i = 0; i < text.Length; i++)
            {
                // the size determination should be at the first sign that is not blank
                if (char.IsWhiteSpace(text[i]))
                {
                    continue;
                }

                return new TextSegment { StartOffset = line.Offset + i, EndOffset = line.EndOffset };
            }

            return line;
        }

        /// <summary>
        /// Draw calls this only while editor is null, so the caret handler is attached at most once
        /// per successful lookup.
        /// </summary>
        private void InitEditor(TextView textView)
        {
            editor = textView.Services.GetService(typeof(ICSharpCode.AvalonEdit.TextEditor)) as ICSharpCode.AvalonEdit.TextEditor;
            if (editor != null)
            {
                editor.TextArea.Caret.PositionChanged += CaretPositionChanged;
            }
        }
    }
}
