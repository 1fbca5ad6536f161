/*
 * Turns an AvalonEdit document into a WPF flow-document block, copying syntax highlighting colors
 * line by line, and wraps that block in a FlowDocument that uses the editor's font.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

namespace BelneVel.Editors.Common.Printing
{
    public static class DocumentPrinter
    {
        public static Block ConvertTextDocumentToBlock(TextDocument document, IHighlighter highlighter)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // All lines go into one paragraph; each line's runs are followed by a LineBreak,
            // including the last line.
            var paragraph = new Paragraph();

            foreach (var documentLine in document.Lines)
            {
                var lineNumber = documentLine.LineNumber;
                var builder = new HighlightedInlineBuilder(document.GetText(documentLine));

                if (highlighter != null)
                {
                    var highlightedLine = highlighter.HighlightLine(lineNumber);
                    // Highlight sections carry document offsets while the builder works on the
                    // line's own text, so the line start is subtracted: a section at 125 on a line
                    // starting at 120 colors from position 5.
                    var delta = documentLine.Offset;

                    foreach (var section in highlightedLine.Sections)
                    {
                        builder.SetHighlighting(section.Offset - delta, section.Length, section.Color);
                    }
                }

                paragraph.Inlines.AddRange(builder.CreateRuns());
                paragraph.Inlines.Add(new LineBreak());
            }

            return paragraph;
        }

        public static FlowDocument CreateFlowDocumentForEditor(TextEditor editor)
        {
            // When the text area offers no highlighter, the result is plain uncolored text.
            IHighlighter highlighter = editor.TextArea.GetService(typeof(IHighlighter)) as IHighlighter;

            var block = ConvertTextDocumentToBlock(editor.Document, highlighter);

            var doc = new FlowDocument(block);
            doc.FontFamily = editor.FontFamily;
            doc.FontSize = editor.FontSize;

            return doc;
        }
    }
}
