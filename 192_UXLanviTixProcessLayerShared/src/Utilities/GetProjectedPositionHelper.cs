using System.Linq;

using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Class that calculates the projected positions onto paths
    /// NOTE: THIS IS A SINGLETON!!!!!!
    /// </summary>
    public class GetProjectedPositionHelper : IGetProjectedPositionHelper
    {
        #region Static fields
        private static IGetProjectedPositionHelper _instance;
        #endregion

        /// <summary>
        /// Gets the trim position if any is found.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="snapperFocus">The snapper focus.</param>
        /// <param name="trimPos">The trim position</param>
        /// <returns>
        /// True if any trimm position was found.
        /// </returns>
        public bool GetTrimPosition(ISnapperPath path, ISnapperFocus snapperFocus, out Vector3 trimPos)
        {
            int trimIndex;
            bool trimFromStart;
            return GetTrimPosition(path, snapperFocus?.OriginalFocusedSegment, out trimPos, out trimIndex, out trimFromStart);
        }

        /// <summary>
        /// Gets the projected position onto a given segment.
        /// </summary>
        /// <param name="path">The path which the given segment is a part of.</param>
        /// <param name="focusedSegment">The segment which the position should be projected onto.</param>
        /// <param name="pos">The projected position.</param>
        /// <param name="posNextIndex">The index to the next position.</param>
        /// <param name="posIsNearerToStart">If set to true the point is nearer the start of the segment.</param>
        /// <param name="onlySearchOnFistOrLastSgement">If true, the search will only look at the first and last segment of the given path.</param>
        /// <returns>True if the projected position could be found.</returns>
        public bool GetPosition(ISnapperPath path, ISnapperSegment focusedSegment, out Vector3 pos, out int posNextIndex, out bool posIsNearerToStart, bool onlySearchOnFistOrLastSgement)
        {
            posIsNearerToStart = true;
            pos = new Vector3();
            posNextIndex = -1;
            // CurrentSnapResult must be set beforehand and hold a result, and the segment needs at
            // least two positions to form a line.
            if (!CurrentSnapResult.HasResult || path == null || focusedSegment == null || focusedSegment.Positions.Count < 2)
            {
                return false;
            }

            // For trimming, only the first and last original segments of the path qualify.
            if (onlySearchOnFistOrLastSgement && focusedSegment != path.OriginalSegments.FirstOrDefault() && focusedSegment != path.OriginalSegments.LastOrDefault())
            {
                return false;
            }

            if (path.OriginalSegments.Contains(focusedSegment))
            {
                pos = CurrentSnapResult.Position;
                int trimIndex;
                pos = GetPositionProjetedOnSegment(focusedSegment, pos, out posIsNearerToStart, out trimIndex);
                posNextIndex = trimIndex;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the trim position and the trim index and trim direction if any is found.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="focusedSegment">The snapper focus.</param>
        /// <param name="trimPos">The trim position</param>
        /// <param name="trimIndex">The trim index</param>
        /// <param name="trimFromStart">This is true if the trim was closer to the beginning</param>
        /// <returns>
        /// True if any trimm position was found.
        /// </returns>
        public bool GetTrimPosition(ISnapperPath path, ISnapperSegment focusedSegment, out Vector3 trimPos, out int trimIndex, out bool trimFromStart)
        {
            return GetPosition(path, focusedSegment, out trimPos, out trimIndex, out trimFromStart, true);
        }

        /// <summary>
        /// Gets the projected position onto a given segment.
        /// </summary>
        /// <param name="path">The path which the given segment is a part of.</param>
        /// <param name="focusedSegment">The segment which the position should be projected onto.</param>
        /// <param name="pos">The projected position.</param>
        /// <param name="posNextIndex">The index to the next position.</param>
        /// <param name="posIsNearerToStart">If set to true the point is nearer the start of the segment.</param>
        /// <returns>True if the projected position could be found.</returns>
        public bool GetPosition(ISnapperPath path, ISnapperSegment focusedSegment, out Vector3 pos, out int posNextIndex, out bool posIsNearerToStart)
        {
            return GetPosition(path, focusedSegment, out pos, out posNextIndex, out posIsNearerToStart, false);
        }

        /// <summary>
        /// Gets the instance of this singleton.
        /// </summary>
        // ReSharper disable once ConvertToAutoProperty
        public static IGetProjectedPositionHelper Instance
        {
            get
            {
                // Lazy creation with no locking, so two threads reading at the same time can each
                // create an instance.
                _instance = _instance ?? new GetProjectedPositionHelper();
                return _instance;
            }
        }

        /// <summary>
        /// Gets or sets the current snap result.
        /// </summary>
        public SnapResult CurrentSnapResult { get; set; }

        /// <summary>
        /// Gets the projected position onto a given segment.
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <param name="position">The position we want to project the point on the segment.</param>
        /// <param name="trimFromStart">If set to true the point is nearer the start of the segment.</param>
        /// <param name="trimIndex">The index to the position before the trim position.</param>
        /// <returns>The projected position.</returns>
        private Vector3 GetPositionProjetedOnSegment(ISnapperSegment segment, Vector3 position, out bool trimFromStart, out int trimIndex)
        {
            var minDist = double.MaxValue;
            // PosToRemoveFromStart and PosToRemoveFromEnd limit which sub-segments add to the
            // running length; the search for the nearest point still covers every sub-segment.
            var startIndex = segment.GetPropertyValueOrDefaultValue(SnapperPropertyNames.PosToRemoveFromStart, 0);
            var endIndex = segment.Positions.Count - segment.GetPropertyValueOrDefaultValue(SnapperPropertyNames.PosToRemoveFromEnd, 0);
            double currDist = 0;
            var distToCurrMinPos = 0.0;
            trimIndex = 0;
            Vector3 trimPos;
            var positions = segment.Positions;

            for (var i = 0; i < positions.Count - 1; ++i)
            {
                var trimPosWOfset = MathUtils.ProjectPointOnLineSegment(positions[i].Position.GetP(), positions[i + 1].Position.GetP(), position);
                // On equal distances the earlier sub-segment wins, because only a strictly smaller
                // distance replaces the current minimum.
                var currMinDist = Vector3.Subtract(position, trimPosWOfset).Length;

                currDist = i >= startIndex && i < endIndex - 1
                    ? currDist + Vector3.Subtract(positions[i].Position.GetP(), positions[i + 1].Position.GetP()).Length
                    : currDist;

                if (minDist > currMinDist)
                {
                    trimIndex = i;
                    minDist = currMinDist;
                    distToCurrMinPos = currDist;
                }
            }

            trimPos = MathUtils.ProjectPointOnLineSegment(positions[trimIndex].Position.GetP(), positions[trimIndex + 1].Position.GetP(), position);
            // Subtracting the part from the projected point to the next position turns the running
            // length into the length up to the projected point.
            distToCurrMinPos -= Vector3.Subtract(positions[trimIndex + 1].Position.GetP(), trimPos).Length;

            // The point counts as nearer the start when it lies on or before the start-trim index,
            // or within the first half of the counted length. In that case trimIndex moves to the
            // position after it.
            trimFromStart = trimIndex <= startIndex || (trimIndex <= endIndex && distToCurrMinPos < currDist / 2);
            if (trimFromStart)
            {
                trimIndex = trimIndex + 1;
            }

            return trimPos;
        }
    }
}
