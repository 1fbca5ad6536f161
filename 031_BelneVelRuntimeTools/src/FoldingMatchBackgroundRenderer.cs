/*
 * Highlights the start and end lines of the folding that matches the caret line in an AvalonEdit
 * text view. It draws a translucent box over each line's text, starting from the first
 * non-whitespace character, and a dashed line joining the two boxes. Each caret move clears a flag
 * and restarts a 400 ms Invoker. When the Invoker fires, it sets the flag and invalidates the
 * background layer, so Draw paints only after the caret has rested. The editor and folding manager
 * are looked up from the text view's services on the first Draw, and the caret subscription made
 * there is removed in Dispose.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.RuntimeTools
{
    public class FoldingMatchBackgroundRenderer : IBackgroundRenderer, IDisposable
    {
        private const double thickness = 2;
        private readonly Invoker invoker;
        private readonly Pen pen;
        private readonly Brush solidColorBrush;
        /// <summary>
        /// Set only by the delayed invoker action and cleared on every caret move; Draw returns
        /// early while it is false.
        /// </summary>
        private bool doTheDraw;
        private TextEditor editor;
        private FoldingManager foldingManager;

        public FoldingMatchBackgroundRenderer()
        {
            solidColorBrush = new SolidColorBrush(Colors.LightGray) { Opacity = 0.3 };
            // WPF scales dash lengths by pen thickness, so the dash array {1, 1} with thickness 2
            // gives dashes and gaps 2 units long each.
            pen = new Pen(solidColorBrush, thickness) { DashCap = PenLineCap.Flat, DashStyle = new DashStyle(new[] { 1.0, 1.0 }, 0.0) };
            invoker = new Invoker(() =>
                                {
                                    doTheDraw = true;
                                    editor.TextArea.TextView.InvalidateLayer(Layer);
                                }, TimeSpan.FromMilliseconds(400));
        }

        public KnownLayer Layer
        {
            get { return KnownLayer.Background; }
        }

        public void Dispose()
        {
            if (editor != null)
                editor.TextArea.Caret.PositionChanged -= CaretPositionChanged;
            invoker.Dispose();
        }

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            if (editor == null)
            {
                InitEditor(textView);

                if (editor == null)
                    return;
            }

            // Nothing is drawn until the invoker has fired after the last caret move, and nothing
            // is drawn while text is selected.
            if (!doTheDraw || editor.SelectionLength > 0)
                return;

            if (foldingManager == null)
            {
                foldingManager = textView.Services.GetService(typeof(FoldingManager)) as FoldingManager;
                if (foldingManager == null)
                    return;
            }

            var caretLine = textView.Document.GetLineByOffset(editor.CaretOffset);
            // The first preference is a folding that starts exactly at the caret line's start
            // offset.
            var folding = foldingManager.GetFoldingsAt(caretLine.Offset).FirstOrDefault();
 
            if (folding == null)
            {
                // Otherwise the next folding is taken if it starts within the caret line, but only
                // when the caret sits at or after the line's first non-whitespace character.
                FoldingSection nextFolding = foldingManager.GetNextFolding(caretLine.Offset);
                if (nextFolding != null && nextFolding.StartOffset < caretLine.EndOffset)
                {
                    ISegment segmentThe = GetTheWordToMark(textView.Document, caretLine);

                    if (editor.CaretOffset >= segmentThe.Offset)
                        folding = nextFolding;
                }
            }

            if (folding == null)
            {
                // As a last resort, a folding that contains the line start and ends on the caret
                // line is taken; if several match, the loop keeps overwriting, so the last one
                // enumerated wins.
                foreach (var foldingSection in foldingManager.GetFoldingsContaining(caretLine.Offset))
                {
                    DocumentLine endFoldingLine = textView.Document.GetLineByOffset(foldingSection.EndOffset);
                    if (endFoldingLine == caretLine)
                    {
                        ISegment segmentThe = GetTheWordToMark(textView.Document, endFoldingLine);

                        if (editor.CaretOffset >= segmentThe.Offset)
                            folding = foldingSection;
                    }
                }
            }

            if (folding == null)
                return;

            DocumentLine startLine = textView.Document.GetLineByOffset(folding.StartOffset);
            var startPoins = Rect.Empty;
            var endPoins = Rect.Empty;

            var segmentStart = GetTheWordToMark(textView.Document, startLine);
            if (segmentStart != null)
            {
                // When no rectangle comes back, FirstOrDefault yields a zero Rect rather than
                // Rect.Empty, so the Rect.Empty check below still passes and the zero-origin tests
                // catch that case.
                startPoins = BackgroundGeometryBuilder.GetRectsForSegment(textView, segmentStart).FirstOrDefault();
                drawingContext.DrawRoundedRectangle(solidColorBrush, new Pen(Brushes.Black, 0), startPoins, 3, 1);
            }

            DocumentLine endLine = textView.Document.GetLineByOffset(folding.EndOffset);

            var segmentEnd = GetTheWordToMark(textView.Document, endLine);
            if (segmentEnd != null)
            {
                endPoins = BackgroundGeometryBuilder.GetRectsForSegment(textView, segmentEnd).FirstOrDefault();
                drawingContext.DrawRectangle(solidColorBrush, new Pen(Brushes.Black, 0), endPoins);
            }

            if (startPoins != Rect.Empty && endPoins != Rect.Empty)
            {
                // The offsets keep the line inside both boxes: a start box with bottom-left (10,
                // 40) gives pathStart (11, 35).
                var pathStart = new Point(startPoins.BottomLeft.X + 1, startPoins.BottomLeft.Y - 5);
                var pathEnd = new Point(endPoins.TopLeft.X + 1, endPoins.TopLeft.Y + 5);

                // A zero-origin end box means no rectangle was found for the end line, so the line
                // runs from the start box down to a far y instead.
                if (endPoins.TopLeft.X == 0  && endPoins.TopLeft.Y == 0)
                {
                    drawingContext.DrawLine(pen, pathStart, new Point(pathStart.X, 100000));
                    return;
                }
                // Likewise, a zero-origin start box makes the line run from the top of the view
                // down to the end box.
                if (startPoins.BottomLeft.X == 0  && startPoins.BottomLeft.Y == 0)
                {
                    drawingContext.DrawLine(pen, new Point(pathEnd.X, 0), pathEnd);
                    return;
                }
                drawingContext.DrawLine(pen, pathStart, pathEnd);
            }
        }

        private void CaretPositionChanged(object sender, EventArgs e)
        {
            doTheDraw = false;
            invoker.CallActionDelayed();
        }

        /// <summary>
        /// Returns the span from the line's first non-whitespace character to the line end; for
        /// example, a line at offset 100 with text "  end" gives 102 to 105, and an empty or
        /// all-whitespace line returns the line itself.
        /// </summary>
        private ISegment GetTheWordToMark(TextDocument document, DocumentLine line)
        {
            string text = document.GetText(line).ToLower();
            for (int i = 0; i < text.Length; i++)
            {
                if (!char.IsWhiteSpace(text[i]))
                    return new TextSegment {StartOffset = line.Offset + i, EndOffset = line.EndOffset};
            }
            return line;
        }

        private void InitEditor(TextView textView)
        {
            editor = textView.Services.GetService(typeof (TextEditor)) as TextEditor;
                // textView дойдет до TextArea, а он является контрдоменом TextEditor, потом по типу TextEditor получим экземпляр

            if (editor != null)
                editor.TextArea.Caret.PositionChanged += CaretPositionChanged;
                // пока каретка не изменит позицию, doTheDraw = false
        }
    }
}
