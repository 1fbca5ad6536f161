// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using Syncfusion.Windows.Forms.Edit.Implementation.IO;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syncfusion.Windows.Forms.Edit.Implementation.Parser
{
    /// <summary>
    /// Splits the lines of the text into lexems and converts between places: physical (line and
    /// column in the text), virtual (Point with X = column, Y = line) and graphical (pixels in the
    /// whole text, every character one cell wide).
    /// </summary>
    public class LexemParser
    {
        private readonly Func<SizeF> measureCell;
        private SizeF cell;

        internal LexemParser(TextStream stream, Func<SizeF> measureCell)
        {
            this.BaseStream = stream;
            this.measureCell = measureCell;
            this.RemeasureLines();
        }

        public TextStream BaseStream { get; }

        public int TotalLines => this.BaseStream.LineCount;

        internal SizeF Cell => this.cell;

        public void RemeasureLines()
        {
            this.cell = this.measureCell();
        }

        /// <summary>
        /// The lexems of a one-based line, or null for a line that does not exist.
        /// </summary>
        public ILexemLine GetLine(int line)
        {
            string text = this.BaseStream.GetLineText(line);
            return text == null ? null : new LexemLine(text);
        }

        public ILexemLine GetLastRegisteredLine() => this.GetLine(this.TotalLines);

        public IParsePoint GetParsePoint(int line, int column) => this.BaseStream.GetParsePoint(column, line);

        public CoordinatePoint GetCoordinatePoint(int line, int column) => new CoordinatePoint(this, null, line, column, false);

        public CoordinatePoint GetCoordinatePoint(IParsePoint point, bool physical, bool keepColumn)
        {
            return new CoordinatePoint(this, point, point.Line, point.Position, physical);
        }

        /// <summary>
        /// The line shown at a vertical pixel position of the whole text, or null below the text.
        /// </summary>
        public RenderedLine GetLineByY(int y)
        {
            int line = (int)(Math.Max(y, 0) / this.cell.Height) + 1;
            IParsePoint start = this.BaseStream.GetParsePoint(1, line);
            return start == null ? null : new RenderedLine(start);
        }

        public Point GraphicalToVirtual(Point point)
        {
            return new Point((int)Math.Round(Math.Max(point.X, 0) / this.cell.Width) + 1, (int)(Math.Max(point.Y, 0) / this.cell.Height) + 1);
        }

        /// <summary>
        /// Null for a line that does not exist; columns past the line end give the line end.
        /// </summary>
        public IParsePoint VirtualToPhysical(Point virtualPoint) => this.BaseStream.GetParsePoint(virtualPoint.X, virtualPoint.Y);

        public Point PhysicalToVirtual(IParsePoint point) => new Point(point.Position, point.Line);

        public RectangleF VirtualToGraphical(Point virtualPoint)
        {
            return new RectangleF((virtualPoint.X - 1) * this.cell.Width, (virtualPoint.Y - 1) * this.cell.Height, this.cell.Width, this.cell.Height);
        }

        internal static IList<IRenderedLexem> Split(string text)
        {
            var lexems = new List<IRenderedLexem>();
            int i = 0;
            while (i < text.Length)
            {
                int start = i;
                if (char.IsWhiteSpace(text[i]))
                {
                    while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
                }
                else if (IsWordChar(text[i]))
                {
                    while (i < text.Length && IsWordChar(text[i])) i++;
                }
                else
                {
                    i++;
                }

                lexems.Add(new Lexem(start + 1, text.Substring(start, i - start)));
            }

            return lexems;
        }

        internal static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';

        private class LexemLine : ILexemLine
        {
            private readonly string text;
            private IList<IRenderedLexem> lexems;

            public LexemLine(string text)
            {
                this.text = text;
            }

            public int LineLength => this.text.Length;

            public IList<IRenderedLexem> LineLexems => this.lexems ?? (this.lexems = Split(this.text));

            public ILexem FindLexemByColumn(int column)
            {
                foreach (var lexem in this.LineLexems)
                {
                    if (column >= lexem.Column && column < lexem.Column + lexem.Length)
                    {
                        return lexem;
                    }
                }

                return null;
            }
        }
    }

    internal class Lexem : IRenderedLexem
    {
        public Lexem(int column, string text)
        {
            this.Column = column;
            this.Text = text;
        }

        public int Column { get; }

        public int Length => this.Text.Length;

        public string Text { get; }
    }

    /// <summary>
    /// A line as shown.
    /// </summary>
    public class RenderedLine
    {
        internal RenderedLine(IParsePoint lineStartPoint)
        {
            this.LineStartPoint = lineStartPoint;
        }

        public IParsePoint LineStartPoint { get; }
    }
}
