// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Drawing;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Utils
{
    /// <summary>
    /// A place in the text in both physical and virtual form (one-based line and column).
    /// </summary>
    public class CoordinatePoint : IDisposable
    {
        /// <summary>
        /// Takes <paramref name="point"/> when given, else the line and column.
        /// </summary>
        public CoordinatePoint(LexemParser parser, IParsePoint point, int line, int column, bool physical)
        {
            this.PhysicalPoint = point ?? parser.BaseStream.GetParsePoint(column, line);
            this.VirtualLine = point?.Line ?? line;
            this.VirtualColumn = point?.Position ?? column;
        }

        public int VirtualLine { get; }

        public int VirtualColumn { get; }

        public Point VirtualPoint => new Point(this.VirtualColumn, this.VirtualLine);

        /// <summary>
        /// Null when the line does not exist.
        /// </summary>
        public IParsePoint PhysicalPoint { get; }

        public IParsePoint Position => this.PhysicalPoint;

        public void Dispose()
        {
        }
    }
}
