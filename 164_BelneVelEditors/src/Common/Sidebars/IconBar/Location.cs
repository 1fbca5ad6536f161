/*
 * Immutable line/column pair with value equality, used to place sidebar elements.
 */
using System;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    /// A 1-based line and column of a sidebar element; <see cref="Empty"/> is line 0, column 0.
    /// </summary>
    public struct Location : IEquatable<Location>
    {
        /// <summary>
        /// No location.
        /// </summary>
        public static readonly Location Empty = new Location(0, 0);

        public Location(int line, int column)
        {
            this.Line = line;
            this.Column = column;
        }

        public int Line { get; }

        public int Column { get; }

        /// <summary>
        /// Any location with both parts zero or below counts as empty, so (0, -3) is empty although
        /// it does not equal Empty.
        /// </summary>
        public bool IsEmpty => this.Line <= 0 && this.Column <= 0;

        public static bool operator ==(Location left, Location right) => left.Equals(right);

        public static bool operator !=(Location left, Location right) => !left.Equals(right);

        public bool Equals(Location other) => this.Line == other.Line && this.Column == other.Column;

        public override bool Equals(object obj) => obj is Location other && this.Equals(other);

        /// <summary>
        /// Multiplying Line by the prime 397 before the XOR keeps (1, 2) and (2, 1) from sharing a
        /// hash.
        /// </summary>
        public override int GetHashCode() => unchecked((this.Line * 397) ^ this.Column);

        public override string ToString() => "(Line " + this.Line + ", Col " + this.Column + ")";
    }
}
