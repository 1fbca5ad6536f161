/*
 * An inclusive index range. HasIntersect checks both endpoints of the other range and this range's
 * Begin, which also covers containment. Touching ranges intersect: 5..8 and 8..12 share 8.
 */
namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem
{
	public class KrcIndexLength
	{
		public KrcIndexLength(int begin, int end)
		{
			Begin = begin;
			End = end;
		}

		private int Begin { get; }
		private int End { get; }

		public bool HasIntersect(KrcIndexLength index)
		{
			return HasIntersect(index.Begin) || HasIntersect(index.End) ||
			       index.HasIntersect(Begin);
		}

		public bool IsTheSameArea(KrcIndexLength index)
		{
			return Begin == index.Begin && End == index.End;
		}


		private bool HasIntersect(int index)
		{
			return index >= Begin && index <= End;
		}
	}
}
