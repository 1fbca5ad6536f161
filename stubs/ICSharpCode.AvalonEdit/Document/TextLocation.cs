// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A 1-based line and column.</summary>
    public struct TextLocation : IEquatable<TextLocation>, IComparable<TextLocation>
    {
        public static readonly TextLocation Empty = new TextLocation(0, 0);

        public TextLocation(int line, int column)
        {
            this.Line = line;
            this.Column = column;
        }

        public int Line { get; }

        public int Column { get; }

        public bool IsEmpty => this.Line <= 0 && this.Column <= 0;

        public bool Equals(TextLocation other) => this.Line == other.Line && this.Column == other.Column;

        public override bool Equals(object obj) => obj is TextLocation other && this.Equals(other);

        public override int GetHashCode() => (this.Line * 397) ^ this.Column;

        public int CompareTo(TextLocation other) => this.Line != other.Line ? this.Line.CompareTo(other.Line) : this.Column.CompareTo(other.Column);

        /// <summary>
        /// The library also declares the &lt;, &gt;, &lt;= and &gt;= operators for line-then-column
        /// order; this stub offers only CompareTo for that.
        /// </summary>
        public static bool operator ==(TextLocation a, TextLocation b) => a.Equals(b);

        public static bool operator !=(TextLocation a, TextLocation b) => !a.Equals(b);

        public override string ToString() => "(Line " + this.Line + ", Col " + this.Column + ")";
    }
}
