/*
 * Holds one parsed tool or base data assignment: how many KRL statements it spans, the array
 * index, the E6POS value, the relative flag and the interpolation type. A default instance,
 * returned on any mismatch, has count 0, a null position and a null type.
 */
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.Statements.Transformation
{
	internal struct ToolBaseDataAssignment
	{
		private static readonly char[] TrimChars = { ' ', '#' };

		public ToolBaseDataAssignment(int statementsCount, int index, IKrlE6Pos position, bool relative, string interpolationType)
		{
			AssignmentCount = statementsCount;
			Index = index;
			Position = position;
			Relative = relative;
			// Leading spaces and '#' characters are stripped, so " #ABC" becomes "ABC". A null or
			// blank value becomes empty.
			InterpolationType = string.IsNullOrWhiteSpace(interpolationType) ? string.Empty : interpolationType.TrimStart(TrimChars);
		}

		public int AssignmentCount { get; }

		public IKrlE6Pos Position { get; }

		public bool Relative { get; }

		public string InterpolationType { get; }

		public int Index { get; }
	}
}
