namespace BelneVel.Krl2.Compare
{
	/// <summary>
	/// A parse error tagged with the side it came from; -1 values mean the position is unknown.
	/// </summary>
	public class SyntaxError
	{
		/// <summary>
		///     Crates a new instance of the <see cref="SyntaxError" /> class.
		/// </summary>
		/// <param name="side">The side that owns the error.</param>
		/// <param name="line">The line at which the error does occur.</param>
		/// <param name="column">The column at which the error does occur.</param>
		/// <param name="length">The length in chars of the text that owns the error</param>
		/// <param name="text">The error descriptive message.</param>
		public SyntaxError(MergeSide side, int line, int column, int length, string text)
		{
			Side = side;
			Line = line;
			Column = column;
			Length = length;
			Text = text;
		}

		/// <summary>
		///     The column at which the error does occur.
		/// </summary>
		public int Column { get; }

		/// <summary>
		///     The length in chars of the text that owns the error
		/// </summary>
		public int Length { get; }

		/// <summary>
		///     The line at which the error does occur.
		/// </summary>
		public int Line { get; }

		/// <summary>
		///     The side that owns the error.
		/// </summary>
		public MergeSide Side { get; }

		/// <summary>
		///     The error descriptive message.
		/// </summary>
		public string Text { get; }
	}
}
