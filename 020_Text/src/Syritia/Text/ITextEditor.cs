using System;

namespace Syritia.Text
{
    /// <summary>
    /// Defines the public interface of a text editor control.
    /// </summary>
    public interface ITextEditor
    {
        /// <summary>
        /// Gets the text of the text editor.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Gets the current caret line in the text editor.
        /// </summary>
        int CurrentLine { get; }

        /// <summary>
        /// Gets the current caret column in the text editor.
        /// </summary>
        int CurrentColumn { get; }

        /// <summary>
        /// Gets or set the read-only mode of the editor control.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Sets a text mark of the text editor to the specified category with the specified message for the given line and column.
        /// </summary>
        void MarkWord(string category, string message, int line, int col);

        /// <summary>
        /// Appends the specified category with the specified message to the editor text marker service for the given line.
        /// </summary>
        void MarkText(string category, string message, int line);

        /// <summary>
        /// Appends the specified category with the specified message to the editor text marker service for the given line, start- and end column.
        /// </summary>
        void MarkText(string category, string message, int line, int startCol, int endCol);

        /// <summary>
        /// Appends the specified category with the specified message to the editor text marker service for the given start- and end line, start- and end column.
        /// </summary>
        void MarkText(string category, string message, int startLine, int startCol, int endLine, int endCol);

        /// <summary>
        /// Removes all text marks from the editor text marker service.
        /// </summary>
        void ClearTextMarks();

        /// <summary>
        /// Raised when the value of the Text property is changed
        /// </summary>
        event EventHandler TextChanged;
    }

    /// <summary>
    /// Defines the interface for accessing a document editor
    /// </summary>
    public interface ITextEditorEdit
    {
        /// <summary>
        /// Inserts text at the specified location.
        /// </summary>
        /// <param name="line">Line number (starting at zero) to insert text.</param>
        /// <param name="column">Column position (starting at zero) to insert text.</param>
        /// <param name="text">Text to insert</param>
        void InsertText(int line, int column, string text);

        /// <summary>
        /// Inserts text at the specified offset.
        /// </summary>
        /// <param name="streamOffset">Offset position (starting at zero) to insert text.</param>
        /// <param name="text">Text to insert</param>
        void InsertText(long streamOffset, string text);

        /// <summary>
        /// deletes a number of characters from the text
        /// </summary>
        void DeleteText(int startLine, int startColumn, int endLine, int endColumn);

        /// <summary>
        /// deletes a number of characters from the text
        /// </summary>
        void DeleteText(ITextRange textRange);

        /// <summary>
        /// deletes a number of characters from the text
        /// </summary>
        void DeleteText(long streamOffsetStart, long streamOffsetEnd);

        /// <summary>
        /// inserts the text into the line
        /// </summary>
        void InsertLine(int lineNumber, string text);

        /// <summary>
        /// deletes the line
        /// </summary>
        void DeleteLine(int line);

        /// <summary>
        /// return the text of the line
        /// </summary>
        string GetLineText(int line);

        /// <summary>
        /// Returns the caret position in the text stream
        /// </summary>
        long GetCursorStreamOffset();

        /// <summary>
        /// Selects the entire text
        /// </summary>
        void SelectAll();

        /// <summary>
        /// Gets or sets the line where the cursor is positionned
        /// </summary>
        int CurrentLine { get; set; }

        /// <summary>
        /// Gets or sets the column where the cursor is positionned
        /// </summary>
        int CurrentColumn { get; set; }

        /// <summary>
        /// Selects the specified line
        /// </summary>
        void SelectLine(int lineNumber);

        /// <summary>
        /// Sets the selection of the document from the specified zero-based line, column to the given end line, column.
        /// </summary>
        void SetSelection(int startLine, int startColumn, int endLine, int endColumn);

        /// <summary>
        /// Sets the selection of the document from the specified zero-based start position to the given end position.
        /// </summary>
        void SetSelection(long streamOffsetStart, long streamOffsetEnd);

        /// <summary>
        /// Gets the number of lines in the document
        /// </summary>
        int LineCount { get; }

        /// <summary>
        /// Gets or sets the selected text of the document
        /// </summary>
        string SelectedText { get; set; }

        /// <summary>
        /// Gets or sets the selected range of the document
        /// </summary>
        ITextRange Selection { get; set; }
    }

    /// <summary>
    /// A text span given by start and end line and column; the editor interfaces above say their
    /// line and column positions start at zero.
    /// </summary>
    public interface ITextRange
    {
        /// <summary>
        /// Only getters are defined, so a consumer reads a range but cannot change it through this
        /// interface.
        /// </summary>
        int StartLine { get; }
        int StartColumn { get; }
        int EndLine { get; }
        int EndColumn { get; }
    }
}
