/*
 * Presents an in-memory string as a line-addressed code reader. The text is split into lines once
 * in the constructor, and GetLine, GetLines and GetStream all read from that list.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    using BelneVel.Common.ApplicationServices.CodeEdit;

    public class StringCodeReader : ICodeRead
    {
        private readonly List<string> content;

        public StringCodeReader(string s)
        {
            // Removing carriage returns first makes CRLF and LF input split the same way. A
            // trailing newline leaves an empty last line, so "a\nb\n" counts as three lines.
            s = s.Replace("\r", string.Empty);
            this.content = new List<string>(s.Split('\n'));
        }

        public string FileName { get; set; } = string.Empty;

        public int LineCount
        {
            get
            {
                return this.content.Count;
            }
        }

        /// <summary>
        /// Line numbers are zero-based. An out-of-range number throws ArgumentOutOfRangeException
        /// from the list.
        /// </summary>
        public string GetLine(int lineNumber)
        {
            return this.content[lineNumber];
        }

        /// <summary>
        /// Every line, including the last, ends with Environment.NewLine.
        /// </summary>
        public string GetLines(int startLine, int nrOfLines)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = startLine; i < startLine + nrOfLines; i++)
            {
                sb.AppendLine(this.content[i]);
            }

            return sb.ToString();
        }

        public Stream GetStream()
        {
            MemoryStream stream = new MemoryStream();

            foreach (var line in this.content)
            {
                // Encoding.ASCII writes '?' for characters above 127. The returned stream is
                // rewound to position 0 and belongs to the caller.
                var bytes = Encoding.ASCII.GetBytes(line);
                stream.Write(bytes, 0, bytes.Length);
                stream.Write(Encoding.ASCII.GetBytes(Environment.NewLine), 0, Encoding.ASCII.GetByteCount(Environment.NewLine));
            }

            stream.Flush();
            stream.Seek(0, SeekOrigin.Begin);

            return stream;
        }

        public void Dispose()
        {
        }
    }
}
