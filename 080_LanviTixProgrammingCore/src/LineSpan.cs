using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// Represents a span of lines.
	/// </summary>
	[DebuggerDisplay("{StartLine}-{EndLine} [{LineCount} lines]")]
	public struct LineSpan : IEnumerable<int>, IEquatable<LineSpan>
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="T:LanviTix.ProgrammingCore.LineSpan"/> struct.
		/// </summary>
		public LineSpan(int startLine, int endLine)
		{
			this.StartLine = startLine;
			this.endLine = endLine;
			// Marks a constructed span so a default(LineSpan) can be told apart by its EndLine.
			this.initialized = true;
		}

		private readonly int endLine;

		/// <summary>
		/// Only the default empty tag should have this equal to false.
		/// </summary>
		private readonly bool initialized;

		/// <summary>
		/// An empty line group that can be used as initializer in (lazy) object initialization.
		/// </summary>
		public static readonly LineSpan Empty = new LineSpan(0, -1);

		/// <summary>
		/// Gets the number of lines within this line span.
		/// </summary>
		public int LineCount => this.EndLine - this.StartLine + 1;

		/// <summary>
		/// Parses a value (e.g. "1-5" or "1") and converts it into an instance of this type.
		/// </summary>
		/// <param name="value">
		///     The value to parse.
		///     Description: The first number is the start line; an optional second number, separated by a dash,
		///     is the end line. If the second number cannot be parsed, the span covers the start line only.
		///     Format examples: "1" (a single line, equivalent to "1-1"), "1-2" (start and end line separated by
		///     a dash).
		/// </param>
		/// <returns>An instance of this type that represents the group of lines, or <see cref="Empty"/> if the start line cannot be parsed.</returns>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="value"/> is empty or consists only of white-space.</exception>
		public static LineSpan FromString(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			if (string.IsNullOrWhiteSpace(value))
			{
				throw new ArgumentOutOfRangeException(nameof(value), "String must not be empty");
			}

			int startLineNumber = 0;
			var entries = value.Split('-');
			// Split always returns at least one entry, so a failed parse of the first entry is
			// what leads to Empty.
			if (!(entries.Length < 1 || !int.TryParse(entries[0], out startLineNumber)))
			{
				// A value with more than one dash, such as "1-2-3", falls through to a single-line
				// span.
				if (entries.Length == 2)
				{
					var groupNumberParsed = int.TryParse(entries[1], out var lineCount);
					if (groupNumberParsed)
					{
						// The second number is used as the end line, not a count: "3-5" gives
						// lines 3 to 5 and a LineCount of 3.
						return new LineSpan(startLineNumber, lineCount);
					}
					return new LineSpan(startLineNumber, startLineNumber);
				}
				return new LineSpan(startLineNumber, startLineNumber);
			}

			return LineSpan.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is equal to a specified <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">An <see cref="T:System.Object"/> to compare with this instance.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="obj"/> is an instance of <see cref="T:LanviTix.ProgrammingCore.LineSpan"/> and equals the value of this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (!(obj is LineSpan))
			{
				return false;
			}

			var lineSpan = (LineSpan)obj;
			return this.Equals(lineSpan);
		}

		/// <summary>
		/// Determines whether this instance is equal to <paramref name="other"/>.
		/// </summary>
		/// <param name="other">The instance to compare with.</param>
		/// <returns>A value indicating whether this instance is equal to other.</returns>
		public bool Equals(LineSpan other)
		{
			return this.EndLine == other.EndLine && this.StartLine == other.StartLine;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns>An <see cref="T:System.Int32"/> value representing the hash code.</returns>
		public override int GetHashCode()
		{
			// Spans that are equal give equal hash codes, because both use only StartLine and
			// EndLine.
			return (this.EndLine * 397) ^ this.StartLine;
		}

		/// <summary>
		/// Returns a string representation of the current instance.
		/// </summary>
		/// <returns>
		/// A string of the form "start-end" representing the current instance.
		/// </returns>
		public override string ToString()
		{
			return $"{this.StartLine}-{this.EndLine}";
		}

		/// <summary>
		/// Gets a display-friendly representation of the current instance, including the number of lines.
		/// </summary>
		public string DisplayName => $"{this.StartLine}-{this.EndLine} [= {this.LineCount} lines]";

		/// <inheritdoc />
		public IEnumerator<int> GetEnumerator()
		{
			// An end line below the start line gives a negative count, and Enumerable.Range throws
			// ArgumentOutOfRangeException.
			return Enumerable.Range(this.StartLine, this.LineCount).GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Gets the one-based start line number.
		/// </summary>
		public int StartLine { get; }

		/// <summary>
		/// Gets the one-based end line number.
		/// </summary>
		public int EndLine => this.initialized ? this.endLine : -1;

		/// <summary>
		/// Defines the equal operator.
		/// </summary>
		/// <param name="left">The left-hand side operand.</param>
		/// <param name="right">The right-hand side operand.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="left"/> equals <paramref name="right"/>,
		/// otherwise <c>false</c>.
		/// </returns>
		public static bool operator ==(LineSpan left, LineSpan right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Defines the not-equal operator.
		/// </summary>
		/// <param name="left">The left-hand side operand.</param>
		/// <param name="right">The right-hand side operand.</param>
		/// <returns>
		/// <c>true</c> if <paramref name="left"/> does not equal <paramref name="right"/>,
		/// otherwise <c>false</c>.
		/// </returns>
		public static bool operator !=(LineSpan left, LineSpan right)
		{
			return !left.Equals(right);
		}

		public bool ContainsLine(int line)
		{
			return line >= this.StartLine && line <= this.EndLine;
		}
	}
}
