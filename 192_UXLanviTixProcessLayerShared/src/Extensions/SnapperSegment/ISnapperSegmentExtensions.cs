/*
 * Contract for testing whether a snapper segment forms a closed loop.
 */
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperSegment
{
	public interface ISnapperSegmentExtensions
	{
		bool IsClosed(ISnapperSegment segment);
	}
}
