namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Helpers for reading text out of a <see cref="TextDocument"/>.
    /// </summary>
    public static class TextUtilities
    {
        /// <summary>
        /// The run of spaces and tabs at the start of the line.
        /// </summary>
        public static ISegment GetLeadingWhitespace(TextDocument document, DocumentLine line)
        {
            int end = line.Offset;
            while (end < line.EndOffset && (document.GetText(end, 1) == " " || document.GetText(end, 1) == "\t"))
                end++;
            return new TextSegment { StartOffset = line.Offset, EndOffset = end };
        }
    }
}
