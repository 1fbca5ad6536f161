/*
 * Handles the Copy command for a text area. OnCanExecute enables it when there is a selection or
 * whole-line copy is on, and OnExecute builds the data object through GetTextClipboardData and
 * hands it to the editor environment's ClipboardManager. With an empty selection and
 * CutCopyWholeLine set, the caret line is copied as plain text and highlighted HTML, plus a
 * MSDEVLineSelect marker that PasteCommandBinding reads to paste whole lines. Editors that
 * implement IExtendTextCopyAndPaste are also given the copied text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Logging;

namespace BelneVel.Editors.Common.Commands
{
    internal class CopyCommandBinding : CommandBinding
    {
        /// <summary>
        /// Created on first use of TraceLogger and cached afterwards.
        /// </summary>
        private ITraceLogger traceLogger;

        public CopyCommandBinding() : base(ApplicationCommands.Copy)
        {
            Executed += OnExecute;
            CanExecute += OnCanExecute;
        }

        public ITraceLogger TraceLogger => traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType()));

        [NotNull]
        internal static DataObject GetTextClipboardData(
            [NotNull] TextArea textArea)
        {
            if (textArea == null)
                throw new ArgumentNullException(nameof(textArea));

            if (textArea.Document == null)
            {
                throw new ArgumentException("Document is null");
            }

            if (textArea.Selection.IsEmpty && textArea.Options.CutCopyWholeLine)
            {
                DocumentLine currentLine = textArea.Document.GetLineByNumber(textArea.Caret.Line);
                // TotalLength includes the line's delimiter, so the copied text ends with a line
                // break unless the caret is on the last line.
                TextSegment selection = new TextSegment(currentLine.Offset, currentLine.TotalLength);

                DataObject data =
                    new DataObject(TextUtilities.NormalizeNewLines(textArea.Document.GetText(selection),
                        Environment.NewLine));

                // The highlighter service may be absent, in which case the cast yields null and
                // that null is passed on to the HTML fragment.
                IHighlighter highlighter = textArea.GetService(typeof(IHighlighter)) as IHighlighter;
                string htmlClipboardFragment =
                    HtmlClipboard.CreateHtmlFragment(textArea.Document, highlighter, selection,
                        new HtmlOptions(textArea.Options));

                HtmlClipboard.SetHtml(data, htmlClipboardFragment);

                // Only the presence of this format matters to PasteCommandBinding; the single byte
                // 1 is merely its content.
                MemoryStream lineSelected = new MemoryStream(1);

                lineSelected.WriteByte(1);

                data.SetData("MSDEVLineSelect", lineSelected, false);

                return data;
            }

            // Every other case, including an empty selection with whole-line copy off, uses
            // AvalonEdit's own selection data object.
            return textArea.Selection.CreateDataObject(textArea);
        }

        internal void OnCanExecute([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs args)
        {
            if (sender is TextArea target && target.Document != null)
            {
                // Handled is set only for a text area with a document; other senders leave the
                // event to further handlers.
                args.CanExecute = target.Options.CutCopyWholeLine || !target.Selection.IsEmpty;
                args.Handled = true;
            }
        }

        internal void OnExecute([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs args)
        {
            TextArea textArea = sender as TextArea;
            LandaliaTextEditor editor = textArea?.GetService(typeof(TextEditor)) as LandaliaTextEditor;

            if (editor?.Document != null)
            {
                // Without an environment that is an IClipboardProvider with a ClipboardManager,
                // nothing is copied at all.
                Clipboard.IClipboardProvider provider = editor.EditorEnvironment as Clipboard.IClipboardProvider;

                if (provider == null || provider.ClipboardManager == null)
                {
                    return;
                }

                DataObject data = GetTextClipboardData(editor.TextArea);
                provider.ClipboardManager.Set(data);

                if (editor is IExtendTextCopyAndPaste copyAndPasteHandler)
                {
                    // The cast yields null when the UnicodeText format holds no string.
                    string text = data.GetData(DataFormats.UnicodeText) as string;
                    copyAndPasteHandler.TextCopy(text);
                }
            }
        }

        /// <summary>
        /// A minimal value-type ISegment used to describe the whole caret line for GetText and the
        /// HTML fragment.
        /// </summary>
        private struct TextSegment : IEquatable<TextSegment>, ISegment
        {
            private readonly int length;
            private readonly int offset;

            public TextSegment(int offset, int length)
            {
                this.offset = offset;
                this.length = length;
            }

            int ISegment.Offset => offset;

            int ISegment.Length => length;

            public int EndOffset => offset + length;

            public static bool operator ==(TextSegment left, TextSegment right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(TextSegment left, TextSegment right)
            {
                return !left.Equals(right);
            }

            public bool Equals(TextSegment other)
            {
                return offset == other.offset && length == other.length;
            }

            public override bool Equals(object obj)
            {
                return obj is TextSegment && Equals((TextSegment) obj);
            }

            public override int GetHashCode()
            {
                // For offset 5 and length 2 the hash is 5 + 10301 × 2 = 20607.
                return offset + 10301 * length;
            }

            public override string ToString()
            {
                return "[Offset=" + offset.ToString(CultureInfo.InvariantCulture) + ", Length=" +
                       length.ToString(CultureInfo.InvariantCulture) + "]";
            }
        }
    }
}
