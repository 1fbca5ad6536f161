/*
 * Treats a snapper segment as closed when its first and last positions lie within a fixed distance
 * of each other.
 */
using System.Linq;

using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperSegment
{
	/// <summary>The implementation for the <see cref="SnapperSegmentExtensions"/>.</summary>
	public class SnapperSegmentExtensionsImplementation : ISnapperSegmentExtensions
	{
		/// <summary>
		/// Implementation of <see cref="SnapperSegmentExtensions.IsClosed"/>.
		/// </summary>
		/// <inheritdoc cref="SnapperSegmentExtensions.IsClosed"/>
		public bool IsClosed(ISnapperSegment segment)
		{
			var isClosed = false;

			// Null segments and segments with a single position count as open.
			if (segment != null && 2 <= segment.Positions.Count)
			{
				var start = segment.Positions.First().Position.GetP();
				var end = segment.Positions.Last().Position.GetP();

				// The test is inclusive: with the threshold of 1, a gap of exactly 1 counts as
				// closed and a gap of 1.01 as open.
				isClosed = (start - end).Length <= closedLoopThreshold;
			}

			return isClosed;
		}

		private static double closedLoopThreshold = 1d;
	}
}
