using System;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Text helpers of the editors: words and tokens at or before the caret, line text without its
    /// indentation and line terminators. A word is made of letters, digits, '_' and the editor's
    /// extra word characters.
    /// </summary>
    public static class DocumentUtilitites
    {
        public static bool IsWhitespaceOrNewline(char c)
        {
            return c == ' ' || c == '\t' || c == '\r' || c == '\n';
        }

        /// <summary>
        /// The word around the caret.
        /// </summary>
        public static string GetWordUnderCaret(TextEditor editor, char[] wordParts)
        {
            return GetWordUnderOffset(editor, editor.CaretOffset, wordParts);
        }

        /// <summary>
        /// The segment of the word around the caret (empty at the caret when there is none).
        /// </summary>
        public static ISegment GetWordSegmentUnderCaret(TextEditor editor, char[] wordParts)
        {
            return GetWordSegment(editor.Document, editor.CaretOffset, wordParts);
        }

        public static string GetWordUnderOffset(TextEditor editor, int offset)
        {
            return GetWordUnderOffset(editor, offset, null);
        }

        /// <summary>
        /// The word around the offset.
        /// </summary>
        public static string GetWordUnderOffset(TextEditor editor, int offset, char[] wordParts)
        {
            ISegment segment = GetWordSegment(editor.Document, offset, wordParts);
            return editor.Document.GetText(segment.Offset, segment.Length);
        }

        public static string GetWordBeforeCaret(this TextEditor editor)
        {
            return GetWordBeforeCaret(editor, null);
        }

        /// <summary>
        /// The part of a word that ends at the caret.
        /// </summary>
        public static string GetWordBeforeCaret(this TextEditor editor, char[] wordParts)
        {
            return GetWordBeforeOffset(editor, editor.CaretOffset - 1, wordParts);
        }

        /// <summary>
        /// The part of a word that ends with the character at the offset.
        /// </summary>
        public static string GetWordBeforeOffset(TextEditor editor, int offset, char[] wordParts)
        {
            TextDocument document = editor.Document;
            if (offset < 0 || offset >= document.TextLength)
            {
                return string.Empty;
            }

            int start = offset + 1;
            while (start > 0 && IsWordPart(document.GetCharAt(start - 1), wordParts))
            {
                start--;
            }

            return document.GetText(start, offset + 1 - start);
        }

        /// <summary>
        /// The text of the caret line before the caret.
        /// </summary>
        public static string GetStringBeforeCaret(TextEditor editor)
        {
            DocumentLine line = editor.Document.GetLineByOffset(editor.CaretOffset);
            return editor.Document.GetText(line.Offset, editor.CaretOffset - line.Offset);
        }

        /// <summary>
        /// The token (characters up to white space) that ends at or before the offset, white space
        /// directly before the offset skipped.
        /// </summary>
        public static string GetTokenBeforeOffset(TextEditor editor, int offset)
        {
            TextDocument document = editor.Document;
            if (offset >= document.TextLength)
            {
                offset = document.TextLength - 1;
            }

            int end = offset;
            while (end >= 0 && IsWhitespaceOrNewline(document.GetCharAt(end)))
            {
                end--;
            }

            if (end < 0)
            {
                return string.Empty;
            }

            int start = end;
            while (start > 0 && !IsWhitespaceOrNewline(document.GetCharAt(start - 1)))
            {
                start--;
            }

            return document.GetText(start, end + 1 - start);
        }

        /// <summary>
        /// The first word of the line (empty when the line starts with no word).
        /// </summary>
        public static string GetFirstWordInLine(TextEditor editor, int lineNumber)
        {
            TextDocument document = editor.Document;
            if (lineNumber < 1 || lineNumber > document.LineCount)
            {
                return string.Empty;
            }

            string text = document.GetLineByNumber(lineNumber).Text.TrimStart();
            int length = 0;
            while (length < text.Length && IsWordPart(text[length], null))
            {
                length++;
            }

            return text.Substring(0, length);
        }

        /// <summary>
        /// The line from its first character that is not white space to its end.
        /// </summary>
        public static ISegment GetLineWithoutIndent(TextDocument document, int lineNumber)
        {
            DocumentLine line = document.GetLineByNumber(lineNumber);
            ISegment indentation = TextUtilities.GetLeadingWhitespace(document, line);
            return new SimpleSegment(indentation.EndOffset, line.EndOffset - indentation.EndOffset);
        }

        /// <summary>
        /// The terminator of the line; for the last line, the terminator the document uses elsewhere.
        /// </summary>
        public static string GetLineTerminator(TextDocument document, int lineNumber)
        {
            return GetLineTerminatorOrNull(document, lineNumber) ?? TextUtilities.GetNewLineFromDocument(document, lineNumber);
        }

        /// <summary>
        /// The terminator of the line, or null for the last line.
        /// </summary>
        public static string GetLineTerminatorOrNull(TextDocument document, int lineNumber)
        {
            DocumentLine line = document.GetLineByNumber(lineNumber);
            return line.DelimiterLength == 0 ? null : document.GetText(line.EndOffset, line.DelimiterLength);
        }

        /// <summary>
        /// How many white space characters follow the offset before the next other character.
        /// </summary>
        public static int FindNextWordStartRelativeTo(TextDocument document, int offset)
        {
            int position = offset;
            while (position < document.TextLength && IsWhitespaceOrNewline(document.GetCharAt(position)))
            {
                position++;
            }

            return position - offset;
        }

        private static ISegment GetWordSegment(TextDocument document, int offset, char[] wordParts)
        {
            offset = Math.Max(0, Math.Min(offset, document.TextLength));
            int start = offset;
            while (start > 0 && IsWordPart(document.GetCharAt(start - 1), wordParts))
            {
                start--;
            }

            int end = offset;
            while (end < document.TextLength && IsWordPart(document.GetCharAt(end), wordParts))
            {
                end++;
            }

            return new SimpleSegment(start, end - start);
        }

        private static bool IsWordPart(char c, char[] wordParts)
        {
            return char.IsLetterOrDigit(c) || c == '_' || (wordParts != null && wordParts.Contains(c));
        }
    }
}
