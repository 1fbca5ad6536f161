namespace BelneVel.Common.ApplicationServices.CodeEdit
{
	using System;

	/// <summary>
	/// Represents a span of lines in a code edit
	/// </summary>
	public class LineSpan
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LineSpan"/> class
		/// </summary>
		/// <param name="startLine">First line to highlight</param>
		/// <param name="startColumn">First column to highlight</param>
		/// <param name="endLine">Last line to highlight</param>
		/// <param name="endColumn">Last column to highlight</param>
		public LineSpan(int startLine, int startColumn, int endLine, int endColumn)
		{
			// Start and end are stored unordered. FirstLine and LastLine give the ordered bounds.
			this.StartLine = startLine;
			this.StartColumn = startColumn;
			this.EndLine = endLine;
			this.EndColumn = endColumn;
		}

		/// <summary>
		/// Gets the end column
		/// </summary>
		public int EndColumn { get; private set; }

		/// <summary>
		/// Gets the end line
		/// </summary>
		public int EndLine { get; private set; }

		/// <summary>
		/// Gets the start column
		/// </summary>
		public int StartColumn { get; private set; }

		/// <summary>
		/// Gets the start line
		/// </summary>
		public int StartLine { get; private set; }

		/// <summary>
		/// Gets the first line on which something is highlighted
		/// </summary>
		public int FirstLine
		{
			get
			{
				// For example, start line 7 and end line 3 give FirstLine 3 and LastLine 7.
				return Math.Min(this.StartLine, this.EndLine);
			}
		}

		/// <summary>
		/// Gets the last line on which something is highlighted
		/// </summary>
		public int LastLine
		{
			get
			{
				return Math.Max(this.StartLine, this.EndLine);
			}
		}

		/// <summary>
		/// Returns true if some contents are defined
		/// </summary>
		public bool HasContent
		{
			get
			{
				// A negative line on either end marks the span as undefined.
				if (StartLine < 0)
				{
					return false;
				}

				if (EndLine < 0)
				{
					return false;
				}

				// The same line and column make an empty span. A span over several lines with
				// equal columns still has content.
				if (StartLine == EndLine && StartColumn == EndColumn)
				{
					return false;
				}

				return true;
			}
		}
	}
}
