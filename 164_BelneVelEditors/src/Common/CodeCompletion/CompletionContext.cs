using System.Windows.Input;

namespace BelneVel.Editors.Common.CodeCompletion
{
    /// <summary>
    /// What a completion request knows about the editor when it starts: the trigger, the word at the
    /// caret that filters the list, the text around the caret and the caret position in the file.
    /// </summary>
    public class CompletionContext
    {
        public CompletionContext(CompletionType completionType, string filterText, Key lastKeyPressed, char lastChar)
        {
            this.CompletionType = completionType;
            this.FilterText = filterText ?? string.Empty;
            this.LastKeyPressed = lastKeyPressed;
            this.LastChar = lastChar;
        }

        /// <summary>
        /// What started the request.
        /// </summary>
        public CompletionType CompletionType { get; }

        /// <summary>
        /// The word at the caret; the list is filtered by it.
        /// </summary>
        public string FilterText { get; }

        /// <summary>
        /// The key that started the request (<see cref="Key.None"/> when it came from typed text).
        /// </summary>
        public Key LastKeyPressed { get; }

        /// <summary>
        /// The character typed last.
        /// </summary>
        public char LastChar { get; }

        /// <summary>
        /// The token before the caret.
        /// </summary>
        public string LastToken { get; set; } = string.Empty;

        /// <summary>
        /// The first word of the caret line.
        /// </summary>
        public string FirstWordInLine { get; set; } = string.Empty;

        /// <summary>
        /// The text of the caret line before the caret.
        /// </summary>
        public string StringBeforeCaret { get; set; } = string.Empty;

        /// <summary>
        /// Path of the edited file.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 1-based caret line.
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// 1-based caret column.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// The whole text of the caret line.
        /// </summary>
        public string CaretLine { get; set; } = string.Empty;
    }
}
