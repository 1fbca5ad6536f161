/*
 * Draws a translucent rounded box behind each visible occurrence of the current single-line
 * selection in an AvalonEdit text view. The editor is found on the first Draw from the text view's
 * services. From then on, each selection change clears doTheDraw and calls CallActionDelayed on an
 * Invoker built with a 400 ms span; the invoker's action sets doTheDraw and invalidates the
 * background layer, so Draw runs again with drawing allowed. Dispose detaches the handler, and the
 * disposed flag keeps Draw and InitEditor from attaching again.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common.Common;

namespace BelneVel.Editors.Common
{
    public class SelectionMatchRenderer : IBackgroundRenderer, IDisposable
    {
        /// <summary>
        /// Selections shorter than 3 or longer than 200 characters get no highlighting.
        /// </summary>
        private const int MaxSelection = 200;
        private const int MinSelection = 3;
        private const double Thickness = 1;
        private readonly Invoker invoker;
        private readonly Pen pen;
        private readonly Brush solidColorBrush;
        private bool doTheDraw;
        private TextEditor editor;
        private bool diposed;

        public SelectionMatchRenderer()
        {
            solidColorBrush = new SolidColorBrush(Colors.LightSkyBlue) { Opacity = 0.35 };
            pen = new Pen(solidColorBrush, Thickness);
            // The action reads the editor field, which is assigned only after InitEditor has found
            // an editor.
            invoker = new Invoker(() =>
            {
                doTheDraw = true;
                editor.TextArea.TextView.InvalidateLayer(Layer);
            },
               TimeSpan.FromMilliseconds(400));
        }

        public KnownLayer Layer
        {
            get { return KnownLayer.Background; }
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

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // Any exception inside this try ends the pass silently, keeping whatever boxes were
            // already drawn.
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
                int length = editor.SelectionLength;
                // The selection must also lie on a single line; multiline selections are skipped.
                if (!doTheDraw || length < MinSelection || length > MaxSelection || editor.TextArea.Selection.IsMultiline)
                {
                    return;
                }
                string selectedText = editor.SelectedText;
                // A selection made only of spaces would match runs of spaces throughout the text,
                // so it is skipped; other whitespace such as tabs is not trimmed here.
                if (String.IsNullOrEmpty(selectedText.Trim(' ')))
                {
                    return;
                }
                // Regex.Escape makes the search literal, so "a.b" matches only that text and not
                // "axb"; the selection itself is matched as well and gets a box too.
                var regex = new Regex(Regex.Escape(selectedText));
                var lines = textView.VisualLines;
                var firstLine = lines.FirstOrDefault();
                var lastLine = lines.LastOrDefault();
                if (firstLine == null)
                {
                    return;
                }
                // Only the text from the first to the last visible line is searched, and match
                // indexes are relative to that span, so firstStartOfLine is added back: a match at
                // index 12 in a span starting at offset 500 is drawn at offset 512.
                int firstStartOfLine;
                int lastEndOfLine;
                if (lastLine == null)
                {
                    firstStartOfLine = firstLine.FirstDocumentLine.Offset;
                    lastEndOfLine = firstLine.LastDocumentLine.EndOffset;
                }
                else
                {
                    firstStartOfLine = firstLine.FirstDocumentLine.Offset;
                    lastEndOfLine = lastLine.LastDocumentLine.EndOffset;
                }
                string textLines = textView.Document.GetText(firstStartOfLine, lastEndOfLine - firstStartOfLine);
                foreach (Match match in regex.Matches(textLines))
                {
                    // Only the first rectangle of each match is used, which covers the whole match
                    // when it sits on one visual line.
                    var rects = BackgroundGeometryBuilder.GetRectsForSegment(textView,
                          new TextSegment { StartOffset = match.Index + firstStartOfLine, Length = match.Length }).FirstOrDefault();
                    drawingContext.DrawRoundedRectangle(solidColorBrush, pen, rects, Thickness, Thickness);
                }
            }
            catch (Exception)
            {
            }
        }

        private void InitEditor(TextView textView)
        {
            if (diposed)
            {
                return;
            }
            if (editor == null)
            {
                // Stays null when the text view offers no TextEditor service; Draw then returns
                // and tries again on its next call.
                editor = textView.Services.GetService(typeof(TextEditor)) as TextEditor;
                if (editor != null)
                {
                    editor.TextArea.SelectionChanged += OnSelectionChanged;
                }
            }
        }

        /// <summary>
        /// Hides the highlight at once; it comes back only when the invoker's action sets doTheDraw
        /// and invalidates the layer.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            doTheDraw = false;
            invoker.CallActionDelayed();
        }
    }
}
