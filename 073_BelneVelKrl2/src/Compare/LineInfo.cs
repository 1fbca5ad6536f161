/*
 * Line and column of a merge error, filled from the parser message.
 */
namespace BelneVel.Krl2.Compare
{
	public class LineInfo
	{
		public int Column { get; set; }

		public int Line { get; set; }
	}
}
