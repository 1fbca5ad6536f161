/*
 * Describes a message tied to a file, with its text, line, column and the length of the source
 * span to mark. The file path is required.
 */
using System;
using System.Diagnostics;

namespace BelneVel.Krl2.Messenger
{
    [DebuggerDisplay("({Line}, {Column}) {Text}")]
    public class Message
    {
        private int? makerLength;

        /// <summary>
        /// Line and Column stay 0 when this constructor is used alone.
        /// </summary>
        public Message(string filePath, string text )
        {
            if ( filePath == null )
                throw new ArgumentNullException("filePath");

            File = filePath;
            Text = text;
        }

        public Message(string filePath, string text, int line, int column)
            : this(filePath, text)
        {
            Line = line;
            Column = column;
        }

        public Message(string filePath, string text, int line, int column, int length)
            : this(filePath, text, line, column)
        {
            makerLength = length;
        }

      

        public int Column { get; set; }

        
        internal string Id { get; set; }

        public string File { get; private set; }

        /// <summary>
        /// Keeps only the last 20 characters behind "...", so a 30-character path becomes 23
        /// characters.
        /// </summary>
        public string FileTrimmed
        {
            get
            {
                if ( File == null)
                    return null;

                if (File.Length <= 20)
                    return File;

                return string.Format("...{0}" , File.Substring( File.Length - 20 ));
            }
        }
    
        public int Line { get; set; }

        /// <summary>
        /// An explicitly given length wins; otherwise it is derived from Token. An empty token or
        /// &lt;NoToken&gt; gives 1. A token ending in &lt;NEWLINE&gt; loses that suffix and two
        /// more characters, and one ending in &lt;EOF&gt; loses the suffix and one more, so a
        /// 14-character token ending in &lt;NEWLINE&gt; gives 3.
        /// </summary>
        public int MakerLength
        {
            get
            {
                if (makerLength.HasValue)
                    return makerLength.Value;

                if (string.IsNullOrEmpty(Token))
                    return 1;

                if (Token.EndsWith("<NEWLINE>", StringComparison.OrdinalIgnoreCase))
                    return Token.Length - "<NEWLINE>".Length - 2;

                if (Token.EndsWith("<EOF>", StringComparison.OrdinalIgnoreCase))
                    return Token.Length - "<EOF>".Length - 1;

                if(Token.Equals("<NoToken>",StringComparison.OrdinalIgnoreCase))
                    return 1;

                return Token.Length;
            }
            set
            {
                makerLength = value;
            }
        }

        public string Text { get; private set; }
        public string Token { get; set; }
    }
}
