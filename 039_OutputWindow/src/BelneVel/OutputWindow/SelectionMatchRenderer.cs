/*
 * Highlights, in an AvalonEdit text view's background layer, each visible occurrence of the
 * editor's current single-line selection. The editor is looked up lazily from the text view's
 * services on the first Draw call, and its SelectionChanged event is hooked at that point. A
 * selection change clears doTheDraw and calls invoker. The action invoker was built with (and a
 * 400 ms span) sets doTheDraw again and invalidates the background layer, so Draw runs again and
 * paints the matches. Dispose unhooks the event and disposes invoker, after which Draw returns at
 * once.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.OutputWindow
{
    public class SelectionMatchRenderer : IBackgroundRenderer, IDisposable
    {
        /// <summary>
        /// Selections shorter than MinSelection or longer than MaxSelection characters are not
        /// highlighted: a 3-character selection qualifies and a 2-character one does not.
        /// </summary>
        private const int MaxSelection = 200;
        private const int MinSelection = 3;
        private const double Thickness = 1.0;

        private readonly Invoker invoker;
        private readonly Pen pen;
        private readonly Brush solidColorBrush;
        /// <summary>
        /// Only invoker's action sets this, and every selection change clears it, so Draw paints
        /// nothing until that action has run for the current selection.
        /// </summary>
        private bool doTheDraw;
        private bool diposed;
        private TextEditor editor;

        public SelectionMatchRenderer()
        {
            solidColorBrush = new SolidColorBrush(Colors.LightSkyBlue) {Opacity = 0.35};
            pen = new Pen(solidColorBrush, Thickness);
            invoker = new Invoker(() =>
            {
                // Invalidating Layer makes the text view redraw its background, which calls Draw
                // with doTheDraw now true.
                doTheDraw = true; editor.TextArea.TextView.InvalidateLayer(Layer);
            }, TimeSpan.FromMilliseconds(400));
        }

        public void Dispose()
        {
            diposed = true;
            if (editor != null)
            {
                editor.TextArea.SelectionChanged -= OnSelectionChanged;
                editor = null;
            }
            invoker.Dispose();
        }
        
        private void InitEditor(TextView textView)
        {
            if (diposed) { return; }

            if (editor == null)
            {
                // Returns null when the text view is not hosted by a TextEditor; the event then
                // stays unhooked, and Draw calls InitEditor again on its next pass.
                editor = textView.Services.GetService(typeof (TextEditor)) as TextEditor;
                if (editor != null)
                {
                    editor.TextArea.SelectionChanged += OnSelectionChanged;
                }
            }
        }
        
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            doTheDraw = false;
            invoker.CallActionDelayed();
        }

        public KnownLayer Layer { get { return KnownLayer.Background; } }


        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            try
            {
                if (diposed)
                {
                    return;
                }

                if (editor == null)
                {
                    InitEditor(textView);
                    if (editor == null)
                    {
                        return;
                    }
                }

                var selectionLength = editor.SelectionLength;
                if (doTheDraw == false || selectionLength < MinSelection || selectionLength > MaxSelection ||
                    editor.TextArea.Selection.IsMultiline)
                {
                    return;
                }
                var selectedText = editor.SelectedText;
                if (string.IsNullOrEmpty(selectedText.Trim(' ')))
                {
                    return;
                }


                // Escaping makes the selection match literally, so a selection of "a.b" finds only
                // "a.b" and not "axb".
                var regex = new Regex(Regex.Escape(selectedText));

    
                
                var visualLines = textView.VisualLines;
                var first = visualLines.FirstOrDefault();
                var last = visualLines.LastOrDefault();
                if (first == null)
                {
                    return;
                }
                int start;
                int end;
                if (last == null)
                {
                    start = first.FirstDocumentLine.Offset;
                    end = first.LastDocumentLine.EndOffset;
                }
                else 
                {
                    // Only the document text spanned by the visible lines is searched; for
                    // example, if they cover offsets 500 to 1800, then 1300 characters are read.
                    start = first.FirstDocumentLine.Offset;
                    end = last.LastDocumentLine.EndOffset;
                }
                var text = textView.Document.GetText(start, end - start);
                foreach (Match match in regex.Matches(text))
                {

                    // match.Index is relative to the extracted text, so adding start turns it back
                    // into a document offset: index 12 with start 500 gives 512.
                    var r = BackgroundGeometryBuilder
                        .GetRectsForSegment(
                        textView,
                        new TextSegment
                        {
                            StartOffset = match.Index + start,
                            Length = match.Length
                        },
                        false)
                        .FirstOrDefault();
                    // Each match gets only the first rectangle of its segment, filled with the
                    // translucent brush and outlined with the pen.
                    drawingContext.DrawRoundedRectangle(solidColorBrush, pen, r, Thickness, Thickness);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
