using UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperSegment;

using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
	/// <summary>
	/// Helper Class for calculating projected position on a given segment.
	/// </summary>
	public interface IGetProjectedPositionHelper
	{
		/// <summary>Gets or sets the current snap result.</summary>
		SnapResult CurrentSnapResult { get; set; }

		/// <summary>
		/// Gets the position of the focused segment nearest to the mouse.
		/// </summary>
		/// <param name="path">The path to travel along.</param>
		/// <param name="focusedSegment">The focused segment to travel along or null.</param>
		/// <param name="pos">The projected position o the segment</param>
		/// <param name="posNextIndex">The positions neighbors index on the segment.</param>
		/// <param name="posIsNearerToStart">
		/// Flag if the projected position is nearer to the segment start or to end.
		/// Used to determine where to insert new positions.
		/// </param>
		/// <returns>Returns false if there is no focused segment or otherwise true.</returns>
		bool GetPosition(ISnapperPath path, ISnapperSegment? focusedSegment, out Vector3 pos, out int posNextIndex, out bool posIsNearerToStart);

		/// <summary>
		/// Gets the position of the focused segment nearest to the mouse.
		/// </summary>
		/// <param name="path">The path to travel along.</param>
		/// <param name="focusedSegment">The focused segment to travel along or null.</param>
		/// <param name="pos">The projected position o the segment</param>
		/// <param name="posNextIndex">The positions neighbors index on the segment.</param>
		/// <param name="posIsNearerToStart">
		/// Flag if the projected position is nearer to the segment start or to end.
		/// Used to determine where to insert new positions.
		/// </param>
		/// <param name="onlySearchOnFistOrLastSgement">Flag if onlySearchOnFistOrLastSgement is aktivated.</param>
		/// <returns>Returns false if there is no focused segment or otherwise true.</returns>
		bool GetPosition(ISnapperPath path, ISnapperSegment? focusedSegment, out Vector3 pos, out int posNextIndex, out bool posIsNearerToStart, bool onlySearchOnFistOrLastSgement);

		/// <summary>
		/// Gets the projected trim position on the focus of the snapper.
		/// </summary>
		/// <param name="path">The path to travel along.</param>
		/// <param name="snapperFocus">The snapper focus to travel along or null.</param>
		/// <param name="trimPos">The projected or snapped position o the focus.</param>
		/// <returns>Returns false if there is no focused segment or otherwise true.</returns>
		bool GetTrimPosition(ISnapperPath path, ISnapperFocus? snapperFocus, out Vector3 trimPos);

		/// <summary>
		/// Gets the projected trim position on the focus without the snapper itself.
		/// </summary>
		/// <param name="path">The path to travel along.</param>
		/// <param name="focusedSegment">The focused segment to travel along or null.</param>
		/// <param name="trimPos">The projected or snapped position o the focus.</param>
		/// <param name="trimIndex">The trims index on the segment.</param>
		/// <param name="trimFromStart">Flag if the projected trim position is nearer to the segment start or to end.</param>
		/// <returns>Returns false if there is no focused segment or otherwise true.</returns>
		bool GetTrimPosition(ISnapperPath path, ISnapperSegment? focusedSegment, out Vector3 trimPos, out int trimIndex, out bool trimFromStart);
	}
}
