// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>A caret position: 1-based line and column, and the visual column.</summary>
    public struct TextViewPosition : IEquatable<TextViewPosition>
    {
        public TextViewPosition(int line, int column, int visualColumn)
        {
            this.Line = line;
            this.Column = column;
            this.VisualColumn = visualColumn;
        }

        public TextViewPosition(int line, int column)
            : this(line, column, -1)
        {
        }

        public TextViewPosition(TextLocation location, int visualColumn)
            : this(location.Line, location.Column, visualColumn)
        {
        }

        public TextViewPosition(TextLocation location)
            : this(location.Line, location.Column, -1)
        {
        }

        public int Line { get; set; }

        public int Column { get; set; }

        public int VisualColumn { get; set; }

        public TextLocation Location
        {
            get => new TextLocation(this.Line, this.Column);
            set
            {
                this.Line = value.Line;
                this.Column = value.Column;
            }
        }

        /// <summary>
        /// This stub compares only line, column and visual column. AvalonEdit's TextViewPosition
        /// also has an IsAtEndOfLine flag, which its equality compares and which this stub does not
        /// have.
        /// </summary>
        public bool Equals(TextViewPosition other) => this.Line == other.Line && this.Column == other.Column && this.VisualColumn == other.VisualColumn;

        public override bool Equals(object obj) => obj is TextViewPosition other && this.Equals(other);

        public override int GetHashCode() => (this.Line * 397) ^ this.Column ^ (this.VisualColumn << 16);

        public static bool operator ==(TextViewPosition left, TextViewPosition right) => left.Equals(right);

        public static bool operator !=(TextViewPosition left, TextViewPosition right) => !left.Equals(right);
    }
}
