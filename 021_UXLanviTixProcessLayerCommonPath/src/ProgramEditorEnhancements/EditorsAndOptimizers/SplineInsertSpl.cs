using global::Landalia.Logging;
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Caliburn.Micro;
    using global::UX.LanviTix.ProcessLayer.Shared;
    using global::UX.LanviTix.ProcessLayer.Shared.Enums;
    using global::UX.LanviTix.ProcessLayer.Shared.Extensions;
    using global::UX.LanviTix.ProcessLayer.Shared.Utilities;
    using TelveVo.Create3D;
    using TelveVo.UX.PathSnapper;
    using TelveVo.UX.Shared;

    /// <summary>
    /// Class which inserts SPL between CIRC and LIN.
    /// </summary>
    public class SplineInsertSpl : IPathFilter, IPathSnapperStage
    {
        /// <summary>
        /// Max angle value.
        /// </summary>
        public static readonly double MAX_ANGLE_VALUE = 180;

        /// <summary>
        /// Min angle value.
        /// </summary>
        public static readonly double MIN_ANGLE_VALUE = 0;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SplineInsertSpl>();

        /// <summary>
        /// Max new spl insertion distance.
        /// </summary>
        private double _maxDistance;

        /// <summary>
        /// Min new spl insertion distance.
        /// </summary>
        private double _minDistance;

        /// <summary>
        /// New spl insertion distance by 90°.
        /// </summary>
        private double _distance90;

        /// <summary>
        /// Tolerance for spl positions and intermediate positions.
        /// The PreSplPositions were moved on the original path before the translation of positions.
        /// The splPositions were inserted in the original path before the translation of positions.
        /// Because of this the translation of two positions could differ minimal from each other.
        /// To avoid a white line between a spl block can't be inserted good because the position of the end of the one block and
        /// the start of the other block are not equal. The tolerance resolve this rounding issue.
        /// </summary>
        private readonly double splInsertionAndPreSplReMovementDistanceTolerance = 0.01;

        /// <inheritdoc />
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            // Defaults are reset on every call, so values read from one path never carry over to
            // the next path filtered by this instance.
            _minDistance = 0.5;
            _maxDistance = 4;
            _distance90 = 1;

            if (path != null)
            {
                // Each path property overrides its default only when the path sets it; otherwise
                // the default passed in is kept.
                _minDistance = path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.InsertSplMinDistance, _minDistance);
                _maxDistance = path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.InsertSplMaxDistance, _maxDistance);
                _distance90 = path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.InsertSplDistance90, _distance90);
            }

            // A non-positive distance at 90° turns the stage off, because the sine rule scales
            // every insertion distance from this value.
            if (_distance90 <= 0)
            {
                return;
            }

            if (path?.FilteredSegments != null)
            {
                // Each position is tagged with the index of its segment, so the positions can be
                // split back into segments after the flat list has been edited.
                UpdateSegmentIndexProperty(path.FilteredSegments);

                // The spl insertion works on one flat list across segment borders, so a corner
                // between two segments is handled like any other corner.
                var positions = new List<ISnapperPosition>();
                path.FilteredSegments.ForEach(x => positions.AddRange(x.Positions));

                InsertSplAndMovePreSplPositions(positions, splInsertionAndPreSplReMovementDistanceTolerance);
                // A focused segment that is not among the filtered segments is edited in place in
                // its own list and is not written back through the flat list.
                if (snapperFocus?.FilteredFocusedSegment != null && !path.FilteredSegments.Contains(snapperFocus.FilteredFocusedSegment))
                {
                    InsertSplAndMovePreSplPositions(
                        snapperFocus.FilteredFocusedSegment.Positions,
                        splInsertionAndPreSplReMovementDistanceTolerance);
                }

                // Segments are rebuilt from the edited flat list by the index tag; segments left
                // with no positions are removed.
                OverwriteFilteredSegments(path.FilteredSegments, positions);
            }
        }

        /// <summary>
        ///    Calculates the distance at which a new SPL should be inserted based on the given transition LIN - CIRC - LIN in angle position.
        ///    With 180° (MAX_ANGLE_VALUE) or more, the minDistance is returned.
        ///    With 0° (MIN_ANGLE_VALUE) or less, the maxDistance is returned.
        ///    Between them the new insertion distance is calculated with the sin-rule.
        /// </summary>
        /// <param name="snapperPosition">Position for which the distance to insert the spl position should be calculated.</param>
        /// <returns>New distance to insert the spl position.</returns>
        private double CalculateDistance(ISnapperPosition snapperPosition)
        {
            // A position without an angle property is treated as a 90° corner, which gives exactly
            // _distance90 before clamping.
            var angle = snapperPosition.GetPropertyValueOrDefaultValue(SnapperPropertyNames.AnglePropertyName, 90d);
            angle = angle / 180 * Math.PI;

            // The angle boundaries return the clamp limits directly, which also avoids a division
            // by sin(0).
            if (angle <= 0)
            {
                return _maxDistance;
            }

            if (angle >= Math.PI)
            {
                return _minDistance;
            }

            // The triangle has a right angle (beta) and half the corner angle (alpha), so distance
            // = _distance90 * cot(alpha). Example: 90° gives alpha 45°, so distance 1 * 1 = 1; 60°
            // gives alpha 30°, so about 1.73.
            var alpha = angle / 2;
            const double beta = Math.PI / 2;
            var gamma = Math.PI - beta - alpha;

            var distance = (_distance90 / Math.Sin(alpha)) * Math.Sin(gamma);

            // The result is clamped to [_minDistance, _maxDistance], for example [0.5, 4] with the
            // defaults.
            return Math.Min(_maxDistance, Math.Max(_minDistance, distance));
        }

        /// <summary>
        /// This method returns the detected segment type the given position.
        /// </summary>
        /// <param name="position">The position for which the segment type should be returned.</param>
        /// <returns> TDetectedSegmentType: The segment type of the given position.</returns>
        private DetectedSegmentType GetSegmentType(ISnapperPosition position)
        {
            return (DetectedSegmentType)position.GetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE);
        }

        /// <summary>
        /// This method inserts a new spl position and replaces the pre-spl-position.
        /// Intermediate positions througe can be used as pre-spl-positions.
        /// After that it checks if the insertion was successfull.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="tolerance">Tolerance for positions matching.</param>
        private void InsertSplAndMovePreSplPositions(IList<ISnapperPosition> positions, double tolerance)
        {
            // The whole stage runs only if some LIN/CIRC transition still has no spl, so a path
            // that is already valid is never touched.
            if (!SplInsertionIsValid(positions))
            {
                IList<ISnapperPosition> preSplPositions;
                InsertSplPositions(positions, tolerance, out preSplPositions);

                // The second validity check only logs the transitions that are still missing a
                // spl; its result does not stop the moving of the pre-spl positions.
                SplInsertionIsValid(positions, true);

                MovePreSplPositions(positions, preSplPositions, tolerance);
            }
        }

        /// <summary>
        /// This method inserts spl positions.
        /// Intermediate positions throught can be used as preSplPositions.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="tolerance">Tolerance for positions matching.</param>
        /// <param name="preSplPositions">All pre-spl-positions which should be moved to have the new spl insertion distance.</param>
        private void InsertSplPositions(IList<ISnapperPosition> positions, double tolerance, out IList<ISnapperPosition> preSplPositions)
        {
            preSplPositions = new List<ISnapperPosition>();

            // Scanning starts at 1 because the first position is never treated as a corner.
            var index = 1;

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            while (true)
            {
                // This is a time guard of one second against a loop that never ends. On timeout
                // the positions are left partly edited and the pre-spl list is incomplete.
                if (stopWatch.Elapsed.TotalSeconds >= 1)
                {
                    IoC.Get<IMessageService>().AppendMessage(
                        $"SplineInsertSpl: The insertion of the spl positions couldn't be finished in time of 1 second.",
                        MessageLevel.Error,
                        true);
                    stopWatch.Stop();
                    return;
                }

                // The loop ends when index reaches the last position, because the last point has
                // no following segment to insert into.
                if (positions.Count == index + 1)
                {
                    break;
                }

                if (IsNewSplPositionBetweenSplPosition(positions, ref index))
                {
                    continue;
                }

                var distanceNextPosition = CalculateDistance(positions[index]);

                // Distances and directions are recomputed every pass, because earlier insertions
                // and removals have changed the list.
                AddPositionHelper.UpdatePositionDistancesAndDirections(positions);

                var nextPositionIndex = 0;
                IList<ISnapperPosition> intermediatePositions = null;
                var newSplPosition = AddPositionHelper.GetNewPositionOnPath(
                    positions,
                    index,
                    out nextPositionIndex,
                    out intermediatePositions,
                    distanceNextPosition,
                    tolerance);

                if (newSplPosition != null)
                {
                    newSplPosition.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Spl);
                }

                // The corner is stored now and is later moved backwards by the same distance, so
                // the spl lies symmetrically on both sides of the corner.
                preSplPositions.Add(positions[index]);

                // A negative next index means the insertion distance runs past the end of the
                // path.
                if (IsNewSplPositionBehindPath(positions, nextPositionIndex, index))
                {
                    break;
                }

                if (IsNewSplPositionBetweenCircViaAndEnd(positions, intermediatePositions, nextPositionIndex, newSplPosition, ref index))
                {
                    continue;
                }

                if (IsNewSplPositionBehindSpl(positions, intermediatePositions, ref index))
                {
                    continue;
                }

                // The out parameter always sets the index for the next pass, so the loop moves
                // forward even when no other case matched.
                IsNewSplPositionBetweenAllowedPositions(positions, nextPositionIndex, newSplPosition, intermediatePositions, out index);
            }
        }

        /// <summary>
        /// This methodchecks if new spl insertion index lies behind the path.
        /// In this case it removes all next positions (by index + 1) until the end of the path and inserted the spl on the latest position.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="nextPositionIndex">Index for next position to insert the spl.</param>
        /// <param name="index">Insertion index of the spl.</param>
        /// <returns>True if the spl position was inserted on the lates position of the path.</returns>
        private bool IsNewSplPositionBehindPath(IList<ISnapperPosition> positions, int nextPositionIndex, int index)
        {
            if (nextPositionIndex < 0)
            {
                // Count is captured once and the removal is always made at index + 1, so every
                // position after the corner except the last one is removed.
                for (int count = positions.Count, i = index + 1; i < count - 1; i++)
                {
                    positions.RemoveAt(index + 1);
                }

                positions.Last().SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Spl);
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method checks if the new spl will be inserted behind an existing spl, for example:
        ///
        /// ... spl1 circ1 circ1_via circ1_end lin1 end ...
        /// ==>
        /// ... spl1 spl2 lin1 end ...
        ///
        /// In this cases the spl will not be inserted between.
        /// Instead of this the next positions will be removed from path.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="intermediatePositions">Positions between new spl insertion index and the next position index.</param>
        /// <param name="index">Insertion index of the spl.</param>
        /// <returns>True if an existing spl was at intermediate positions between new spl index and next position index.</returns>
        private bool IsNewSplPositionBehindSpl(IList<ISnapperPosition> positions, IList<ISnapperPosition> intermediatePositions, ref int index)
        {
            // If the forward distance reaches past an existing spl, the nearest non-spl
            // intermediate position before it becomes a spl instead of a new point being added.
            if (intermediatePositions.Count > 0 && GetSegmentType(intermediatePositions.Last()) == DetectedSegmentType.Spl)
            {
                for (var i = intermediatePositions.Count - 2; i >= 0; i--)
                {
                    if (GetSegmentType(intermediatePositions[i]) != DetectedSegmentType.Spl)
                    {
                        intermediatePositions[i].SetPropertyValue(
                            SnapperPropertyNames.DETECTED_SEGMENT_TYPE,
                            DetectedSegmentType.Spl);
                        break;
                    }
                }

                RemoveNoneSplIntermediatePositionsFromPath(positions, intermediatePositions);

                // The scan continues just after the spl that was reached.
                index = positions.IndexOf(intermediatePositions.Last()) + 1;

                return true;
            }

            return false;
        }

        /// <summary>
        /// This method sets the spl insertion position on the correct index in the path.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="nextPositionIndex">Index for next position to insert the spl.</param>
        /// <param name="newSplPosition">New position with spl type which should be inserted in the path.</param>
        /// <param name="intermediatePositions">Positions between new spl insertion index and the next position index.</param>
        /// <param name="index">Insertion index of the spl.</param>
        private void IsNewSplPositionBetweenAllowedPositions(
            IList<ISnapperPosition> positions,
            int nextPositionIndex,
            ISnapperPosition newSplPosition,
            IList<ISnapperPosition> intermediatePositions,
            out int index)
        {
            positions.Insert(nextPositionIndex, newSplPosition);

            RemoveNoneSplIntermediatePositionsFromPath(positions, intermediatePositions);

            index = positions.IndexOf(newSplPosition);
            // A CIRC after the new spl is skipped together with its end point, because a corner is
            // looked for only at a segment end.
            index += GetSegmentType(positions[index + 1]) == DetectedSegmentType.Circ ? 2 : 1;
        }

        /// <summary>
        /// This method checks if the new spl position is between the segments CIRC via and CIRC end.
        /// If this happens the spl position will be inserted with a special method which also moves the CIRC via.
        /// Move CIRC via is necessary to avoid failing landalia program because same position between CIRC via and CIRC end.
        ///
        /// ... this.circ_via, prev.circ_end, spl(with this new move method) ...
        /// ==>
        /// ... this.circ_via_new, prev.circ_end, prev.spl.circ_via_new, this.spl = this.circ_end, ...
        ///
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="intermediatePositions">Positions between new spl insertion index and the next position index.</param>
        /// <param name="nextPositionIndex">Index for next position to insert the spl.</param>
        /// <param name="newSplPosition">New position with spl type which should be inserted in the path.</param>
        /// <param name="index">Insertion index of the spl.</param>
        /// <returns>True if the new spl is inserted between the segments CIRC via and CIRC end.</returns>
        private bool IsNewSplPositionBetweenCircViaAndEnd(
            IList<ISnapperPosition> positions,
            IList<ISnapperPosition> intermediatePositions,
            int nextPositionIndex,
            ISnapperPosition newSplPosition,
            ref int index)
        {
            // The last intermediate position is a CIRC via, so the new spl falls between the via
            // and the end of the circle.
            if (intermediatePositions.Count > 0 &&
                MathUtils.IsPositionCircVia(positions, positions.IndexOf(intermediatePositions.Last())))
            {
                MoveCircViaBetweenNewSplAndCircEnd(positions, nextPositionIndex, newSplPosition);

                // The insert goes at nextPositionIndex - 1, before the moved via; the via is
                // dropped from the intermediates so that it is not removed.
                positions.Insert(nextPositionIndex - 1, newSplPosition);
                intermediatePositions.RemoveAt(intermediatePositions.Count - 1);

                RemoveNoneSplIntermediatePositionsFromPath(positions, intermediatePositions);

                index = positions.IndexOf(newSplPosition) + 2;

                return true;
            }

            return false;
        }

        /// <summary>
        /// This methos checks if the new spl position should be inserted behind existing spl positions.
        /// If one of the current position or the next position is a spl position the index will be set:
        ///     - (this = spl) and (next = circ) => index = index + 2 else index = index + 1
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="index">Insertion index of the spl.</param>
        /// <returns>True if the new spl should be inserted behind an existing spl.</returns>
        private bool IsNewSplPositionBetweenSplPosition(IList<ISnapperPosition> positions, ref int index)
        {
            if (GetSegmentType(positions[index]) == DetectedSegmentType.Spl ||
                (index + 1 < positions.Count && GetSegmentType(positions[index + 1]) == DetectedSegmentType.Spl))
            {
                // Behind a spl, a following CIRC is skipped as a pair of via and end; in every
                // other case the scan moves one position on.
                if (GetSegmentType(positions[index]) == DetectedSegmentType.Spl && index + 1 < positions.Count &&
                    GetSegmentType(positions[index + 1]) == DetectedSegmentType.Circ)
                {
                    index += 2;
                }
                else
                {
                    index = index + 1;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// This method moves the CIRC via and CIRC end position when a spl will be inserted between CIRC via and CIRC end.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="endIndex">Index for circ end position.</param>
        /// <param name="newEndPosition">New end position for circ end.</param>
        private void MoveCircViaAndEnd(IList<ISnapperPosition> positions, int endIndex, ISnapperPosition newEndPosition)
        {
            var circleParameters = default(CircleParameters);
            // The circle is fitted through start, new end and old via; the new via is then placed
            // at half the arc from start to new end.
            MathUtils.CalculateCircleParameters(
                positions[endIndex - 2].Position.GetP(),
                newEndPosition.Position.GetP(),
                positions[endIndex - 1].Position.GetP(),
                out circleParameters);

            var newViaPosition = AddPositionHelper.GetNewPositionOnCircle(
                positions[endIndex - 2],
                newEndPosition,
                positions[endIndex - 1],
                circleParameters.ArcLength12 / 2);

            positions[endIndex - 1] = newViaPosition;
            positions[endIndex] = newEndPosition;
        }

        /// <summary>
        /// This method moves the CIRC via when a spl will be inserted between CIRC via and CIRC end.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="endIndex">Index for circ end position.</param>
        /// <param name="newSplPosition">New spl position.</param>
        private void MoveCircViaBetweenNewSplAndCircEnd(IList<ISnapperPosition> positions, int endIndex, ISnapperPosition newSplPosition)
        {
            var circleParameters = default(CircleParameters);
            MathUtils.CalculateCircleParameters(
                positions[endIndex - 1].Position.GetP(),
                newSplPosition.Position.GetP(),
                positions[endIndex].Position.GetP(),
                out circleParameters);

            // The via is placed on the circle halfway along the arc from the new spl to the circle
            // end. This keeps it off the spl and the end, which would otherwise coincide.
            var newViaPosition = AddPositionHelper.GetNewPositionOnCircle(
                positions[endIndex - 1],
                newSplPosition,
                positions[endIndex],
                circleParameters.ArcLength12 + (circleParameters.ArcLength23 / 2));

            positions[endIndex - 1] = newViaPosition;
        }

        /// <summary>
        /// This method moves the spl pre positions to correct location with having the new spl insertion distance.
        /// Before moving preSplPositions, they could be replaced with a new spl position.
        /// To moving this spl position to the wrong index a method below updates the DetectedSegmentType.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="preSplPositions">All pre-spl-positions which should be moved to have the new spl insertion distance.</param>
        /// <param name="tolerance">Tolerance for snapper positions.</param>
        private void MovePreSplPositions(IList<ISnapperPosition> positions, IList<ISnapperPosition> preSplPositions, double tolerance)
        {
            foreach (var preSplPos in preSplPositions)
            {
                var distanceNextPosition = CalculateDistance(preSplPos);

                var index = positions.IndexOf(preSplPos);

                AddPositionHelper.UpdatePositionDistancesAndDirections(positions);

                var nextPositionIndex = 0;
                IList<ISnapperPosition> intermediatePositions = null;
                // A negative distance searches backwards along the path from the corner.
                var newPosition = AddPositionHelper.GetNewPositionOnPath(
                    positions,
                    index,
                    out nextPositionIndex,
                    out intermediatePositions,
                    -distanceNextPosition,
                    tolerance);

                // The moved point keeps the segment type of the corner it replaces.
                newPosition.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, GetSegmentType(positions[index]));

                if (GetSegmentType(positions[index]) == DetectedSegmentType.Circ)
                {
                    // The result lands inside the same circle arc, so only the end point is
                    // replaced.
                    if (nextPositionIndex == index - 1)
                    {
                        positions[index] = newPosition;
                        continue;
                    }

                    // The result lands before the via, so the via is recomputed so that it stays
                    // on the shortened arc.
                    if (nextPositionIndex == index - 2)
                    {
                        MoveCircViaAndEnd(positions, index, newPosition);
                        continue;
                    }

                    // The result lands even further back; the via and the point before it are
                    // removed, and the corner stays where it is.
                    positions.RemoveAt(index - 1);
                    positions.RemoveAt(index - 1);
                    continue;
                }

                // Found within the last LIN: the corner point is replaced by the moved point.
                if (nextPositionIndex == index - 1)
                {
                    positions[index] = newPosition;
                    continue;
                }

                // The moved point lies behind more than one position, so the corner is removed
                // instead of moved.
                positions.RemoveAt(index);
            }
        }

        /// <summary>
        /// This method overwrites the filtered segments by the positions.
        /// </summary>
        /// <param name="segments">List of segments of the path.</param>
        /// <param name="positions">List of positions which replaces the path.</param>
        private void OverwriteFilteredSegments(IList<ISnapperSegment> segments, List<ISnapperPosition> positions)
        {
            var deleteSegments = new List<ISnapperSegment>();

            for (var i = 0; i < segments.Count; i++)
            {
                // The cast assumes every position has the SegmentIndex tag; inserted spl positions
                // depend on GetNewPositionOnPath to carry one.
                var positionsOfSegment = positions.Where(x => (int)x.GetPropertyValue(SnapperPropertyNames.SegmentIndex) == i).ToList();

                if (positionsOfSegment.Count > 0)
                {
                    segments[i] = new SnapperSegment(segments[i].Path, positionsOfSegment);
                }
                else
                {
                    deleteSegments.Add(segments[i]);
                }
            }

            // Segments are removed after the loop, because removing them inside it would shift the
            // indices that the tags are compared against.
            foreach (var segment in deleteSegments)
            {
                segments.Remove(segment);
            }

            UpdateSegmentIndexProperty(segments);
        }

        /// <summary>
        /// This method removes all intermediate positions (any type) from path which are not inserted spl positions.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rule should be applied.</param>
        /// <param name="intermediatePositions">Positions between new spl insertion index and the next position index.</param>
        private void RemoveNoneSplIntermediatePositionsFromPath(IList<ISnapperPosition> positions, IList<ISnapperPosition> intermediatePositions)
        {
            foreach (var position in intermediatePositions)
            {
                if (GetSegmentType(position) != DetectedSegmentType.Spl)
                {
                    positions.Remove(position);
                }
            }
        }

        /// <summary>
        /// This method checks if a valid spl is inserted.
        /// </summary>
        /// <param name="positions">Filtered path positions where the rules should be applied.</param>
        /// <param name="withLog">Logs insertion warnings if true.</param>
        /// <returns>True if current insertion is valid.</returns>
        private bool SplInsertionIsValid(IList<ISnapperPosition> positions, bool withLog = false)
        {
            for (var i = 1; i < positions.Count - 1; i++)
            {
                var thisSegmentType = GetSegmentType(positions[i]);
                var nextSegmentType = GetSegmentType(positions[i + 1]);

                // CIRC followed by CIRC lies inside one arc; any pair that touches a spl counts as
                // joined. Every other pair is a transition that is missing a spl.
                if (thisSegmentType == DetectedSegmentType.Circ && nextSegmentType == DetectedSegmentType.Circ ||
                    thisSegmentType == DetectedSegmentType.Spl ||
                    nextSegmentType == DetectedSegmentType.Spl)
                {
                    continue;
                }

                var type1 = thisSegmentType == DetectedSegmentType.Lin ? "LIN" : "CIRC";
                var type2 = nextSegmentType == DetectedSegmentType.Lin ? "LIN" : "CIRC";

                if (withLog)
                {
                    // Positions in the message are numbered from 1.
                    var message = $"Spl Insertion wasn't correct: There is no spl inserted between {type1} {i + 1} and {type2} {i + 2}";
                    Logger.Log(LogLevel.Warning, message);
                    IoC.Get<IMessageService>()?.AppendMessage(message, MessageLevel.Warning);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// This method update the segment index property of the positions.
        /// </summary>
        /// <param name="segments">List of segments of the path.</param>
        private void UpdateSegmentIndexProperty(IList<ISnapperSegment> segments)
        {
            for (var i = 0; i < segments.Count; i++)
            {
                foreach (var position in segments[i].Positions)
                {
                    position.SetPropertyValue(SnapperPropertyNames.SegmentIndex, i);
                }
            }
        }
    }
}
