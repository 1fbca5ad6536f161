// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Text;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>Whitespace, new line and character class helpers on documents.</summary>
    public static class TextUtilities
    {
        /// <summary>The spaces and tabs that start a line.</summary>
        public static ISegment GetLeadingWhitespace(TextDocument document, DocumentLine documentLine)
        {
            if (documentLine == null)
                throw new ArgumentNullException(nameof(documentLine));
            return GetWhitespaceAfter(document, documentLine.Offset);
        }

        /// <summary>The run of spaces and tabs that starts at the offset.</summary>
        public static ISegment GetWhitespaceAfter(ITextSource textSource, int offset)
        {
            if (textSource == null)
                throw new ArgumentNullException(nameof(textSource));
            int end = offset;
            while (end < textSource.TextLength)
            {
                char c = textSource.GetCharAt(end);
                if (c != ' ' && c != '\t')
                    break;
                end++;
            }
            return new SimpleSegment(offset, end - offset);
        }

        /// <summary>The run of spaces and tabs that ends at the offset.</summary>
        public static ISegment GetWhitespaceBefore(ITextSource textSource, int offset)
        {
            if (textSource == null)
                throw new ArgumentNullException(nameof(textSource));
            int start = offset;
            while (start > 0)
            {
                char c = textSource.GetCharAt(start - 1);
                if (c != ' ' && c != '\t')
                    break;
                start--;
            }
            return new SimpleSegment(start, offset - start);
        }

        /// <summary>The line break that ends the given line, or the one of the line before it for the last line; else the system's.</summary>
        public static string GetNewLineFromDocument(TextDocument document, int lineNumber)
        {
            DocumentLine line = document.GetLineByNumber(lineNumber);
            if (line.DelimiterLength == 0)
            {
                line = line.PreviousLine;
                if (line == null)
                    return Environment.NewLine;
            }
            return document.GetText(line.EndOffset, line.DelimiterLength);
        }

        /// <summary>Replaces every line break in the input by the given one.</summary>
        public static string NormalizeNewLines(string input, string newLine)
        {
            if (input == null)
                return null;
            var builder = new StringBuilder(input.Length);
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];
                if (c == '\r')
                {
                    if (i + 1 < input.Length && input[i + 1] == '\n')
                        i++;
                    builder.Append(newLine);
                }
                else if (c == '\n')
                {
                    builder.Append(newLine);
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }
    }
}
