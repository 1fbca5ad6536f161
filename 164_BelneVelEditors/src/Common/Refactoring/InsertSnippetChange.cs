/*
 * Inserts an AvalonEdit snippet at a given line and column of a live editor. It can first open an
 * empty line there or clear that line. It can also run a callback once the snippet's interactive
 * insertion completes. The work is done in the editor overload of Perform, inside one document
 * update. The document-only overload is empty, so this change takes effect only when performed on
 * an editor.
 */
using System;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Snippets;

namespace BelneVel.Editors.Common.Refactoring
{
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    public class InsertSnippetChange : ChangeBase
    {
        public Action AfterInsertionCompleted { get; set; }
        public InsertSnippetChange(string filePath, int line, int column, Snippet snippet)
            :base(filePath)
        {
            Line = line;
            Column = column;
            Snippet = snippet;
            AutoLineInsertion = true;
            ClearSelection = true;
        }

        /// <summary>
        /// Automatically adds a new line in the place where the snippet is inserted.
        /// </summary>
        public bool AutoLineInsertion { get; set; }

        public bool ReplaceLine { get; set; }

        public bool ClearSelection { get; set; }

        public Snippet Snippet { get; private set; }

        public override void Perform(LandaliaTextEditor editor)
        {
            if (Snippet == null)
                return;

            editor.Document.BeginUpdate();

            try
            {
                if (ClearSelection)
                {
                    editor.TextArea.ClearSelection();
                }

                // When Line is one past the last line, a break is appended at the end, so that
                // line exists before GetOffset and the caret use it.
                if (editor.Document.LineCount + 1 == Line)
                {
                    editor.Document.Insert(editor.Document.Lines.Last().EndOffset, Environment.NewLine);
                }

                if (AutoLineInsertion)
                {
                    // Opens an empty line at column 0 of Line and pushes the old content down.
                    int lineOffset = editor.Document.GetOffset(Line, 0);
                    editor.Document.Insert(lineOffset, Environment.NewLine);
                }

                if (ReplaceLine)
                {
                    DocumentLine lineToReplace = editor.Document.GetLineByNumber(Line);
                    // Removes only the line's text, because a DocumentLine's length excludes its
                    // break. This runs after the blank-line insertion, so with both flags set it
                    // removes that empty line's zero-length text.
                    editor.Document.Remove(lineToReplace);
                }

                editor.TextArea.Caret.Line = Line;
                editor.TextArea.Caret.Column = Column;
                editor.ScrollTo(editor.TextArea.Caret.Line, editor.TextArea.Caret.Column);


                if (AfterInsertionCompleted != null)
                {
                    Snippet.Completed += OnInsertionCompleted;
                }

                Snippet.Insert(editor.TextArea);
            }
            finally
            {
                editor.Document.EndUpdate();
            }
        }

        public override void Perform(TextDocument document)
        {
        }

        private void OnInsertionCompleted(object sender, SnippetCompletionEventArgs e)
        {
            // The handler unsubscribes itself, so the callback runs once for each insertion.
            Snippet.Completed -= OnInsertionCompleted;
            AfterInsertionCompleted?.Invoke();
        }
    }
}
