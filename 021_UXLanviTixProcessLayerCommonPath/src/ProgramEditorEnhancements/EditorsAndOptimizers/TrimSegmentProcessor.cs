/*
 * Records, as properties on the focused original segment, where a layer path is to be trimmed.
 * Filter asks the shared GetProjectedPositionHelper for a trim point, an index and a direction. It
 * then narrows the direction by where the segment sits in the path: only the first segment may be
 * trimmed at its start and only the last at its end, while a single-segment path keeps the
 * helper's choice. The index is widened over coincident positions and stored with the trim point
 * as start or end properties. Trimming again at the segment's own end point removes those
 * properties instead.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    using System.Collections.Generic;
    using System.Linq;

    using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;
    using UX.LanviTix.ProcessLayer.Shared;
    using UX.LanviTix.ProcessLayer.Shared.Utilities;

    using TelveVo.Create3D;
    using TelveVo.UX.PathSnapper;

    using SnapperPropertyConainerExtensions = UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperPropertyConainerExtensions;

    /// <summary>
    /// The path trimmer for layer bits.
    /// Depending on user wish, trims either from start and/or from end.
    /// </summary>
    public class TrimSegmentProcessor : IPathFilter, IPathSnapperStage
    {
        /// <summary>
        /// Filters the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="snapperFocus">The snapper focus.</param>
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            // Without the helper or a focus there is nothing to trim, so the path is left
            // unchanged.
            var getProjectedPositionHelper = GetProjectedPositionHelper.Instance;
            if (getProjectedPositionHelper == null || snapperFocus == null)
            {
                return;
            }

            // The helper is a single shared instance, so the current focus's snap result
            // overwrites whatever an earlier call stored before GetTrimPosition is asked.
            getProjectedPositionHelper.CurrentSnapResult = snapperFocus.SnapResult;

            var focusedSegment = snapperFocus.OriginalFocusedSegment;

            Vector3 trimPos = default(Vector3);
            int trimIndex = 0;
            bool trimFromStart = false;

            // A segment with fewer than two positions is never trimmed, and GetTrimPosition
            // returning false also skips all trimming.
            if (focusedSegment != null && path != null && focusedSegment.Positions.Count >= 2
                && getProjectedPositionHelper.GetTrimPosition(path, focusedSegment, out trimPos, out trimIndex, out trimFromStart))
            {
                // The helper reports one direction; the other starts as its complement until
                // DecideToTrimFromStartOrEnd restricts them.
                var trimFromEnd = !trimFromStart;
                var isFirstSegment = focusedSegment == path.OriginalSegments.FirstOrDefault();
                var isLastSegment = focusedSegment == path.OriginalSegments.LastOrDefault();

                DecideToTrimFromStartOrEnd(isFirstSegment, isLastSegment, ref trimFromStart, ref trimFromEnd, ref trimIndex);

                if (trimFromStart)
                {
                    trimIndex = AdjustIndexForTrimmingFromStart(focusedSegment, trimIndex);

                    this.SetAddOrRemoveTrimStartPropertiesToSegment(focusedSegment, trimIndex, trimPos);
                }

                if (trimFromEnd)
                {
                    // The returned value is a count of positions from the segment's end, not an
                    // index, as computed in AdjustIndexForTrimmingFromEnd.
                    trimIndex = AdjustIndexForTrimmingFromEnd(focusedSegment, trimIndex);

                    this.SetOrAddTrimEndPropertiesToSegment(focusedSegment, trimIndex, trimPos);
                }
            }
        }

        /// <summary>
        /// Steps the index back over positions that coincide with their predecessor, never below 1,
        /// then turns it into a count from the end. Example: five positions, index 3, positions 2
        /// and 3 equal; the index becomes 2 and the result is 5 - 1 - 2 = 2.
        /// </summary>
        private static int AdjustIndexForTrimmingFromEnd(ISnapperSegment focusedSegment, int trimIndex)
        {
            var positions = focusedSegment.Positions;

            while (trimIndex > 1 && positions[trimIndex - 1].Position.GetP().EqualsThreshold(positions[trimIndex].Position.GetP()))
            {
                trimIndex--;
            }

            trimIndex = focusedSegment.Positions.Count - 1 - trimIndex;
            return trimIndex;
        }

        /// <summary>
        /// Steps the index forward over following positions that coincide with the current one, so
        /// a run of duplicated points at the cut is handled as one. For example, index 1 with
        /// positions 1 and 2 equal gives 2. The result never exceeds Count - 1.
        /// </summary>
        private static int AdjustIndexForTrimmingFromStart(ISnapperSegment focusedSegment, int trimIndex)
        {
            var positions = focusedSegment.Positions;

            while (trimIndex < positions.Count - 1 && positions[trimIndex + 1].Position.GetP().EqualsThreshold(positions[trimIndex].Position.GetP()))
            {
                trimIndex++;
            }

            return trimIndex;
        }

        /// <summary>
        /// Afterwards at most one flag is true: a middle segment gets neither, the first only
        /// start, the last only end, and a segment that is both first and last keeps the helper's
        /// complementary pair.
        /// </summary>
        private static void DecideToTrimFromStartOrEnd(bool isFirstSegment, bool isLastSegment, ref bool trimFromStart, ref bool trimFromEnd, ref int trimIndex)
        {
            if (!isFirstSegment)
            {
                trimFromStart = false;
                if (isLastSegment)
                {
                    // Switching a start trim to an end trim moves the index one position back; the
                    // mirrored switch below moves it one position forward.
                    if (!trimFromEnd)
                    {
                        trimIndex--;
                    }

                    trimFromEnd = true;
                }
            }

            if (!isLastSegment)
            {
                trimFromEnd = false;
                if (isFirstSegment)
                {
                    if (!trimFromStart)
                    {
                        trimIndex++;
                    }

                    trimFromStart = true;
                }
            }
        }

        private void SetAddOrRemoveTrimStartPropertiesToSegment(
            ISnapperSegment segment,
            int posToRemoveFromStart,
            Vector3 trimPos)
        {
            var propPosToRemove = SnapperPropertyConainerExtensions.GetProperty(
                                               segment,
                                               SnapperPropertyNames.PosToRemoveFromStart);

            var propTrimStartPos = SnapperPropertyConainerExtensions.GetProperty(
                                                segment,
                                                SnapperPropertyNames.TrimStartPosition);

            // The first trim on a segment stores the point unconditionally; the 0.1 distance test
            // applies only when a start trim already exists.
            if (propTrimStartPos == null)
            {
                segment.Properties.Add(
                    new OriginalSnapperProperty
                        {
                            Name = SnapperPropertyNames.TrimStartPosition,
                            Value = trimPos
                        });
            }
            else
            {
                // A repeated trim within 0.1 of the segment's first position undoes the trim by
                // removing both properties rather than updating them.
                if (Vector3.Subtract(segment.Positions[0].Position.GetP(), trimPos).Length < 0.1)
                {
                    // Same trim position as current -> Remove this trim position property
                    segment.Properties.Remove(propTrimStartPos);

                    // Remove also Pos to remove, because it will not be used when the trimming is removed
                    if (propPosToRemove != null)
                    {
                        segment.Properties.Remove(propPosToRemove);
                    }

                    return;
                }

                propTrimStartPos.Value = trimPos;
            }

            // Reached both after adding and after updating the trim point, so the stored position
            // count is always refreshed together with the point.
            if (propPosToRemove == null)
            {
                segment.Properties.Add(
                    new OriginalSnapperProperty
                        {
                            Name = SnapperPropertyNames.PosToRemoveFromStart,
                            Value = posToRemoveFromStart
                        });
            }
            else
            {
                propPosToRemove.Value = posToRemoveFromStart;
            }
        }

        /// <summary>
        /// Mirrors the start method, using the segment's last position to detect an undone trim and
        /// storing posToRemoveFromEnd, which is already a count from the end.
        /// </summary>
        private void SetOrAddTrimEndPropertiesToSegment(
            ISnapperSegment segment,
            int posToRemoveFromEnd,
            Vector3 trimPos)
        {
            var propPosToRemove = SnapperPropertyConainerExtensions.GetProperty(
                                               segment,
                                               SnapperPropertyNames.PosToRemoveFromEnd);

            var propTrimEndPos = SnapperPropertyConainerExtensions.GetProperty(
                                                segment,
                                                SnapperPropertyNames.TrimEndPosition);

            if (propTrimEndPos == null)
            {
                segment.Properties.Add(
                    new OriginalSnapperProperty
                        {
                            Name = SnapperPropertyNames.TrimEndPosition,
                            Value = trimPos
                        });
            }
            else
            {
                if (Vector3.Subtract(segment.Positions.Last().Position.GetP(), trimPos).Length < 0.1)
                {
                    // Same trim position as current -> Remove this trim position property
                    segment.Properties.Remove(propTrimEndPos);

                    // Remove also Pos to remove, because it will not be used when the trimming is removed
                    if (propPosToRemove != null)
                    {
                        segment.Properties.Remove(propPosToRemove);
                    }

                    return;
                }

                propTrimEndPos.Value = trimPos;
            }

            if (propPosToRemove == null)
            {
                segment.Properties.Add(
                    new OriginalSnapperProperty
                        {
                            Name = SnapperPropertyNames.PosToRemoveFromEnd,
                            Value = posToRemoveFromEnd
                        });
            }
            else
            {
                propPosToRemove.Value = posToRemoveFromEnd;
            }
        }
    }
}
