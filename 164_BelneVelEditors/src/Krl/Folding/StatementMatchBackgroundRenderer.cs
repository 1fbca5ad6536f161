/*
 * Highlights the matching KRL block pair for the caret line in an AvalonEdit view, using the
 * IF/ENDIF, WHILE/ENDWHILE, LOOP/ENDLOOP and FOR/ENDFOR regex pairs. It draws translucent boxes
 * behind the opener and closer lines and joins them with a dashed line. The renderer binds to its
 * TextEditor lazily on the first Draw and then subscribes to caret moves. Each caret move clears
 * the draw flag and asks the invoker to run its action after 400 ms; that action sets the flag and
 * invalidates the background layer, so nothing is drawn until the caret has rested. Draw scans
 * forward or backward with a depth counter so that nested blocks of the same kind are skipped.
 * Dispose unsubscribes from the caret and disposes the invoker.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common.Common;

namespace BelneVel.Editors.Krl.Folding
{
    public class StatementMatchBackgroundRenderer : IBackgroundRenderer, System.IDisposable
    {
        /// <summary>
        /// Pen width for the dashed connector. WPF dash lengths are multiples of this value, so the
        /// {1, 1} pattern gives 2-unit dashes and 2-unit gaps.
        /// </summary>
        private const double Thickness = 2;
        private readonly Invoker invoker;
        private readonly Pen pen;
        private readonly Brush solidColorBrush;
        /// <summary>
        /// Set to false on every caret move and back to true by the delayed action. Draw returns
        /// immediately while it is false.
        /// </summary>
        private bool doTheDraw;
        /// <summary>
        /// Stays null until InitEditor finds a TextEditor among the view's services.
        /// </summary>
        private TextEditor editor;
        /// <summary>
        /// All pairs are tested against the caret line in this order. If a line matches more than
        /// one pair, the later pair's start and end overwrite the earlier ones.
        /// </summary>
        private readonly List<StatementMatch> statementMatches = new List<StatementMatch>
        {
            new StatementMatch(KrlRegularExpressions.If, KrlRegularExpressions.EndIf),
            new StatementMatch(KrlRegularExpressions.While, KrlRegularExpressions.EndWhile),
            new StatementMatch(KrlRegularExpressions.Loop, KrlRegularExpressions.EndLoop),
            new StatementMatch(KrlRegularExpressions.For, KrlRegularExpressions.EndFor),

        };

        public StatementMatchBackgroundRenderer()
        {
            // This one brush fills both boxes and strokes the dashed pen.
            this.solidColorBrush = new SolidColorBrush(Colors.LightGray) {Opacity = 0.3};
            this.pen = new Pen(solidColorBrush, Thickness)
            {
                DashCap = PenLineCap.Flat,
                DashStyle = new DashStyle(new[] {1.0, 1}, 0)
            };

            // The action dereferences editor. It is only scheduled from CaretPositionChanged,
            // which is subscribed only after editor has been set.
            this.invoker = new Invoker
                (() =>
                    {
                        this.doTheDraw = true;
                        this.editor.TextArea.TextView.InvalidateLayer(Layer);
                    }, System.TimeSpan.FromMilliseconds(400));
        }

        public KnownLayer Layer
        {
            get
            {
                return KnownLayer.Background;
            }
        }

        public void Dispose()
        {
            // The handler was attached only if InitEditor found an editor, so it is detached only
            // in that case.
            if (this.editor != null)
            {
                this.editor.TextArea.Caret.PositionChanged -= this.CaretPositionChanged;
            }

            this.invoker.Dispose();
        }

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // Lazy binding. If no editor is found, this call draws nothing and the lookup is
            // retried on the next Draw.
            if (this.editor == null)
            {
                InitEditor(textView);
                if (this.editor == null)
                {
                    return;
                }
            }

            // Nothing is drawn while a selection exists or while the caret delay has not yet
            // elapsed.
            if (!this.doTheDraw || this.editor.SelectionLength > 0)
            {
                return;
            }

            DocumentLine carretLine = textView.Document.GetLineByOffset(this.editor.CaretOffset);

            int start = -1;
            int end = -1;

            string currentLineText = this.editor.Document.GetText(carretLine);

            // If the caret line is an opener, the search runs downward for its closer. If it is a
            // closer, the search runs upward for its opener. A missing partner aborts the whole
            // draw.
            foreach (StatementMatch statementMatch in this.statementMatches)
            {
                if (statementMatch.Start.IsMatch(currentLineText))
                {
                    end = FindNext(this.editor.Document, carretLine.LineNumber + 1, statementMatch.Start, statementMatch.End);
                    if (end < 1)
                    {
                        return;
                    }

                    start = carretLine.LineNumber;
                }

                if (statementMatch.End.IsMatch(currentLineText))
                {
                    // The regexes are passed swapped, so FindPrevious counts nested closers as
                    // depth and stops at the unmatched opener.
                    start = FindPrevious(this.editor.Document, carretLine.LineNumber - 1, statementMatch.End, statementMatch.Start);
                    if (start < 1)
                    {
                        return;
                    }

                    end = carretLine.LineNumber;
                }
            }

            // Both values stay at -1 when the caret line matched no pair.
            if (start < 1 || end < 1)
            {
                return;
            }

            DocumentLine startLine = textView.Document.GetLineByNumber(start);
            DocumentLine endLine = textView.Document.GetLineByNumber(end);

            Rect statementStart = Rect.Empty;
            Rect statementEnd = Rect.Empty;

            ISegment startWord = GetTheWordToMark(textView.Document, startLine);
            if (startWord != null)
            {
                // GetRectsForSegment yields rectangles only for lines currently laid out. When the
                // line is scrolled off, FirstOrDefault gives default(Rect) at (0,0), not
                // Rect.Empty.
                statementStart = BackgroundGeometryBuilder.GetRectsForSegment(textView, startWord).FirstOrDefault();
                drawingContext.DrawRoundedRectangle(this.solidColorBrush, new Pen(Brushes.Black, 0), statementStart, 3, 1);
            }

            DocumentLine lineToUse = endLine;
            ISegment endWord = GetTheWordToMark(textView.Document, lineToUse);
            if (endWord != null)
            {
                statementEnd = BackgroundGeometryBuilder.GetRectsForSegment(textView, endWord).FirstOrDefault();
                drawingContext.DrawRectangle(this.solidColorBrush, new Pen(Brushes.Black, 0), statementEnd);
            }

            if (statementStart != Rect.Empty && statementEnd != Rect.Empty)
            {
                // The connector starts 1 unit right of the opener box's left edge and 5 units
                // above its bottom, and ends 5 units below the closer box's top. For example, a
                // box bottom-left of (20,45) gives a start point of (21,40).
                var startPoint = new Point(statementStart.BottomLeft.X+1, statementStart.BottomLeft.Y - 5);
                var endPoint = new Point(statementEnd.TopLeft.X+1, statementEnd.TopLeft.Y + 5);
                // A closer at (0,0) is off screen, so the line runs from the opener down to y =
                // 100000, past the visible area.
                if (statementEnd.TopLeft.X == 0 && statementEnd.TopLeft.Y == 0)
                {
                    drawingContext.DrawLine(this.pen, startPoint, new Point(startPoint.X, 100000));
                }
                else if (statementStart.BottomLeft.X == 0 && statementStart.BottomLeft.Y == 0)
                {
                    drawingContext.DrawLine(this.pen, new Point(endPoint.X, 0), endPoint);
                }
                else
                {
                    drawingContext.DrawLine(this.pen, startPoint, endPoint);
                }
            }
        }

        private void CaretPositionChanged(object sender, System.EventArgs e)
        {
            // The highlight is hidden at once, and redrawn only after the caret stays put for the
            // invoker delay.
            this.doTheDraw = false;
            this.invoker.CallActionDelayed();
        }

        private int FindNext(TextDocument document, int startLine, Regex start, Regex end)
        {
            int currentLine = startLine;
            int depth = 0;

            while (currentLine <= document.LineCount)
            {
                DocumentLine line = document.GetLineByNumber(currentLine);
                string lineText = document.GetText(line);

                if (start.IsMatch(lineText))
                {
                    depth++;
                }

                if (end.IsMatch(lineText))
                {
                    if (depth > 0)
                    {
                        depth--;
                    }
                    else
                    {
                        return line.LineNumber;
                    }
                }
                currentLine++;
            }

            return -1;
        }

        private int FindPrevious(TextDocument document, int startLine, Regex start, Regex end)
        {
            int currentLine = startLine;
            int depth = 0;

            while (currentLine > 0)
            {
                DocumentLine line = document.GetLineByNumber(currentLine);
                string lineText = document.GetText(line);

                if (start.IsMatch(lineText))
                {
                    depth++;
                }

                if (end.IsMatch(lineText))
                {
                    if (depth > 0)
                    {
                        depth--;
                    }
                    else
                    {
                        return line.LineNumber;
                    }
                }

                currentLine--;
            }

            return -1;
        }

        /// <summary>
        /// Returns a segment from the line's first non-whitespace character to its end, so leading
        /// indentation is not boxed. For a blank or whitespace-only line, the whole line is
        /// returned.
        /// </summary>
        private ISegment GetTheWordToMark(TextDocument document, DocumentLine line)
        {
            string currentLineText = document.GetText(line).ToLower();

            for (int i = 0; i < currentLineText.Length; i++)
            {
                if (!char.IsWhiteSpace(currentLineText[i]))
                {
                    var result = new TextSegment {StartOffset = line.Offset + i, EndOffset = line.EndOffset};
                    return result;
                }
            }

            return line;
        }

        private void InitEditor(TextView textView)
        {
            // The result is null when the view is hosted in something other than a TextEditor.
            this.editor = textView.Services.GetService(typeof (TextEditor)) as TextEditor;
            if (this.editor != null)
            {
                this.editor.TextArea.Caret.PositionChanged += this.CaretPositionChanged;
            }
        }

        /// <summary>
        /// Pairs the regex that opens a block with the regex that closes it.
        /// </summary>
        private class StatementMatch
        {
            public StatementMatch (Regex start, Regex end)
            {
                this.Start = start;
                this.End = end;
            }
            public Regex End { get; private set; }
            public Regex Start { get; private set; }
        }
    }
}
