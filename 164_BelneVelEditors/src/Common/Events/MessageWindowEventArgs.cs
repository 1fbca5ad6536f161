/*
 * Payload for a message-window entry: text plus an optional file position, length, tag and message
 * type.
 */
namespace BelneVel.Editors.Common.Events
{
    public class MessageWindowEventArgs
    {
        public MessageWindowEventArgs()
        {
        }

        public MessageWindowEventArgs(string text)
        {
            Text = text;
        }

        public MessageWindowEventArgs(string text, string filePath) : this(text)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Constructors chain, each adding fields to the previous one; anything not passed keeps
        /// its default, so Line, Column and Length are 0 and strings null.
        /// </summary>
        public MessageWindowEventArgs(string text, string filePath, int line, int column) : this(text, filePath)
        {
            Line = line;
            Column = column;
        }

        public MessageWindowEventArgs(string text, string filePath, int line, int column, int length) : this(text, filePath, line, column)
        {
            Length = length;
        }

        public int Line { get; set; }

        public int Column { get; set; }

        public int Length { get; set; }
        public bool Clear { get; set; }
        public string Text { get; set; }

        public string FilePath { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// True for both null and empty text.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(Text);

        public MessageEventType MessageType { get; set; }
    }
}
