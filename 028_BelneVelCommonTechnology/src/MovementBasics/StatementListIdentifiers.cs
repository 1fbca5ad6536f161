/*
 * Holds the fixed text identifiers for the fold parameter start and end and for the point.
 */
namespace BelneVel.Common.Technology.MovementBasics
{
	public class StatementListIdentifiers
	{
		public const string FoldParametersEnd = "FoldParametersEnd";
		public const string FoldParametersStart = "FoldParametersStart";
		public const string Point = "Point";
	}
}
