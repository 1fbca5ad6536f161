// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Text;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Implementation.IO
{
    /// <summary>
    /// The edited text as a list of lines without line breaks. Lines and columns are one-based;
    /// offsets count every line break as the two characters CR LF.
    /// </summary>
    public class TextStream
    {
        private readonly List<string> lines = new List<string> { string.Empty };

        internal int LineCount => this.lines.Count;

        internal IList<string> Lines => this.lines;

        internal string GetLineText(int line) => line >= 1 && line <= this.lines.Count ? this.lines[line - 1] : null;

        internal string Text
        {
            get { return string.Join("\n", this.lines); }
            set
            {
                this.lines.Clear();
                this.lines.AddRange((value ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'));
            }
        }

        /// <summary>
        /// The point at an offset; offsets past the end give the end of the text.
        /// </summary>
        public IParsePoint GetParsePoint(long offset)
        {
            long start = 0;
            for (int i = 0; i < this.lines.Count; i++)
            {
                long end = start + this.lines[i].Length;
                if (offset <= end || i == this.lines.Count - 1)
                {
                    return new ParsePoint(i + 1, (int)Math.Min(Math.Max(offset - start, 0), this.lines[i].Length) + 1, this);
                }

                start = end + 2;
            }

            return null;
        }

        /// <summary>
        /// The point at a column of a line, the column limited to the line end; null for a line that
        /// does not exist.
        /// </summary>
        public IParsePoint GetParsePoint(int column, int line)
        {
            if (line < 1 || line > this.lines.Count)
            {
                return null;
            }

            return new ParsePoint(line, Math.Max(1, Math.Min(column, this.lines[line - 1].Length + 1)), this);
        }

        internal long GetOffset(int line, int column)
        {
            line = Math.Max(1, Math.Min(line, this.lines.Count));
            long offset = 0;
            for (int i = 0; i < line - 1; i++)
            {
                offset += this.lines[i].Length + 2;
            }

            return offset + Math.Max(0, Math.Min(column, this.lines[line - 1].Length + 1) - 1);
        }

        /// <summary>
        /// Brings a place into the text: a column past the line end and its break moves to the start
        /// of the next line, other places are limited to the text.
        /// </summary>
        internal void Normalize(ref int line, ref int column)
        {
            line = Math.Max(1, Math.Min(line, this.lines.Count));
            int length = this.lines[line - 1].Length;
            if (column > length + 1 && line < this.lines.Count)
            {
                line++;
                column = 1;
            }

            column = Math.Max(1, Math.Min(column, this.lines[line - 1].Length + 1));
        }

        /// <summary>
        /// Inserts text (with any line breaks) and returns the place after it.
        /// </summary>
        internal void Insert(ref int line, ref int column, string text)
        {
            this.Normalize(ref line, ref column);
            string current = this.lines[line - 1];
            string head = current.Substring(0, column - 1);
            string tail = current.Substring(column - 1);
            string[] parts = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            if (parts.Length == 1)
            {
                this.lines[line - 1] = head + parts[0] + tail;
                column += parts[0].Length;
                return;
            }

            this.lines[line - 1] = head + parts[0];
            for (int i = 1; i < parts.Length; i++)
            {
                this.lines.Insert(line - 1 + i, i == parts.Length - 1 ? parts[i] + tail : parts[i]);
            }

            line += parts.Length - 1;
            column = parts[parts.Length - 1].Length + 1;
        }

        internal string GetText(int startLine, int startColumn, int endLine, int endColumn)
        {
            this.Order(ref startLine, ref startColumn, ref endLine, ref endColumn);
            if (startLine == endLine)
            {
                return this.lines[startLine - 1].Substring(startColumn - 1, endColumn - startColumn);
            }

            var text = new StringBuilder(this.lines[startLine - 1].Substring(startColumn - 1));
            for (int i = startLine + 1; i < endLine; i++)
            {
                text.Append("\r\n").Append(this.lines[i - 1]);
            }

            return text.Append("\r\n").Append(this.lines[endLine - 1].Substring(0, endColumn - 1)).ToString();
        }

        internal void Delete(int startLine, int startColumn, int endLine, int endColumn)
        {
            this.Order(ref startLine, ref startColumn, ref endLine, ref endColumn);
            string head = this.lines[startLine - 1].Substring(0, startColumn - 1);
            string tail = this.lines[endLine - 1].Substring(endColumn - 1);
            this.lines.RemoveRange(startLine, endLine - startLine);
            this.lines[startLine - 1] = head + tail;
        }

        internal void Order(ref int startLine, ref int startColumn, ref int endLine, ref int endColumn)
        {
            this.Normalize(ref startLine, ref startColumn);
            this.Normalize(ref endLine, ref endColumn);
            if (endLine < startLine || (endLine == startLine && endColumn < startColumn))
            {
                int l = startLine, c = startColumn;
                startLine = endLine;
                startColumn = endColumn;
                endLine = l;
                endColumn = c;
            }
        }
    }

    internal class ParsePoint : IParsePoint
    {
        private readonly TextStream stream;

        public ParsePoint(int line, int position, TextStream stream)
        {
            this.Line = line;
            this.Position = position;
            this.stream = stream;
        }

        public int Line { get; }

        public int Position { get; }

        public long Offset => this.stream.GetOffset(this.Line, this.Position);
    }
}
