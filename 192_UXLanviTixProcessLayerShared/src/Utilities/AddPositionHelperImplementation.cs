using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Represents an implementation of the IAddPositionHelper interface.
    /// </summary>
    public class AddPositionHelperImplementation : IAddPositionHelper
    {
        /// <summary>
        /// Gets the new position along a circular segment which is defined by three other positions.
        /// </summary>
        /// <param name="start">      The first position.</param>
        /// <param name="via">        The second position.</param>
        /// <param name="end">        The third position.</param>
        /// <param name="distanceFromStart"> The distance from the start.</param>
        /// <returns>
        /// The new position.
        /// </returns>
        public ISnapperPosition GetNewPositionOnCircle(IPosition start, IPosition via, IPosition end, double distanceFromStart)
        {
            if (start == null || via == null || end == null)
            {
                return null;
            }

            // The clone keeps the start's properties; only its Position is replaced below, so
            // orientation and settings come from the start until interpolation overwrites them.
            ISnapperPosition newPosition = CloneOrNew(start);
            Vector3 startPosition = start.Position.GetP();
            Vector3 viaPosition = via.Position.GetP();
            Vector3 endPosition = end.Position.GetP();

            CircleParameters circleParameters;
            // Returns null when the three points give no circle, for example when they are
            // collinear or coincide.
            if (!MathUtils.CalculateCircleParameters(startPosition, viaPosition, endPosition, out circleParameters))
            {
                return null;
            }

            var start2CenterVector = startPosition - circleParameters.Center;
            var start2EndVector = endPosition - startPosition;
            var center2ViaVector = viaPosition - circleParameters.Center;
            // The rotation axis is the arc plane normal, oriented by the winding from start
            // through via to end; its sign decides which way around the circle the new point goes.
            var axis = Vector3.Cross(start2EndVector, center2ViaVector);
            axis.Normalize();

            // Which is the angle of the point we want to find out coordinate on the arc, it's retrived from the given distance value.
            // So it's between 0 and circleParameters.Angle12.
            // sign is negative so we turn the normal in the right direction.
            var angle = -distanceFromStart / circleParameters.Radius;

            // Rotating quaternion for transforming the vector toward the given center of the circle and angle.
            var rotationQuaternion = MathUtils.CreateQuaternionFromAngleInRadian(axis, angle);

            // Creating the new positing giving the computed values to it.
            var result = Matrix.Identity;
            // The start radius vector is rotated about the origin first and only then moved to the
            // center; the reverse order would rotate around the wrong point.
            result.SetP(start2CenterVector);
            result.RotateAt(rotationQuaternion, new Vector3(0, 0, 0));
            result.TranslateAbs(circleParameters.Center);
            newPosition.Position = result;

            // Only do this if they're not added directly by the spline component
            if (start is ISnapperPosition startSnapperPosition && via is ISnapperPosition viaSnapperPosition && end is ISnapperPosition endSnapperPosition)
            {
                // Interpolation writes normals and orientations onto the positions in this
                // collection, which here holds only the new point.
                var newPositions = new Collection<ISnapperPosition> { newPosition };
                ISnapperPosition interpolationStart;
                ISnapperPosition interpolationEnd;
                // ArcLength12 is the arc from start to via, so a shorter distance lands in the
                // first part of the arc and a longer one in the second.
                if (distanceFromStart < circleParameters.ArcLength12)
                {
                    // Inserted between start and via so that we interpolate between those and insert into that segment
                    interpolationStart = startSnapperPosition;
                    interpolationEnd = viaSnapperPosition;
                }
                else
                {
                    // Inserted between via and end so that we interpolate between those and insert into that segment
                    interpolationStart = viaSnapperPosition;
                    interpolationEnd = endSnapperPosition;
                }

                // A distance of zero or less clamps to End, anything positive clamps to Start.
                NormalInterpolation.InterpolateNormalsAndOrientationsCirc(
                    startSnapperPosition,
                    viaSnapperPosition,
                    endSnapperPosition,
                    interpolationStart,
                    interpolationEnd,
                    newPositions,
                    distanceFromStart > 0 ? ClampPointTo.Start : ClampPointTo.End
                    );
            }

            return newPosition;
        }

        /// <summary>
        /// Gets the new position along a linear segment which is defined by two other positions.
        /// </summary>
        /// <param name="start">      The start point.</param>
        /// <param name="end">        The end point.</param>
        /// <param name="distanceFromStart"> The distance from start.</param>
        /// <returns>
        /// The new position.
        /// </returns>
        public ISnapperPosition GetNewPositionOnLinear(IPosition start, IPosition end, double distanceFromStart)
        {
            if (start == null || end == null)
            {
                return null;
            }

            var newPosition = CloneOrNew(start);
            var start2NewVector = start.Position.GetP();
            // Start and end must differ; with equal points the direction has zero length and the
            // result depends on how Normalize treats a zero vector.
            var start2EndNormal = end.Position.GetP() - start2NewVector;
            start2EndNormal.Normalize();
            var newVector = Matrix.Identity;
            // The distance is not clamped, so values beyond the segment length or below zero place
            // the point outside the segment. Example: start (0,0,0), end (10,0,0), distance 4
            // gives (4,0,0).
            newVector.SetP(start2NewVector + (distanceFromStart * start2EndNormal));
            newPosition.Position = newVector;

            // Only do this if they're not added directly by the spline component
            if (start is ISnapperPosition startSnapperPosition && end is ISnapperPosition endSnapperPosition)
            {
                // Start and end are included only so the new point can be interpolated between
                // them, and only the new point is returned.
                var positions = new Collection<ISnapperPosition> { startSnapperPosition, newPosition, endSnapperPosition };
                NormalInterpolation.InterpolateNormalsAndOrientations(positions);
            }

            return newPosition;
        }

        /// <summary>
        /// Gets the new Via position on circle.
        /// </summary>
        /// <param name="oldStart">  The old start.</param>
        /// <param name="oldVia">    The old via.</param>
        /// <param name="oldEnd">    The old end.</param>
        /// <param name="newStart"> New start position.</param>
        /// <param name="newEnd">  New end position.</param>
        /// <returns>New via position</returns>
        public ISnapperPosition GetNewViaPositionOnCircle(IPosition oldStart, IPosition oldVia, IPosition oldEnd, IPosition newStart, IPosition newEnd)
        {
            if (oldStart == null || oldVia == null || oldEnd == null || newStart == null || newEnd == null)
            {
                return null;
            }

            var newVia = CloneOrNew(newStart);
            var oldStartPosition = oldStart.Position.GetP();
            var oldViaPosition = oldVia.Position.GetP();
            var oldEndPosition = oldEnd.Position.GetP();
            var newStartPosition = newStart.Position.GetP();
            var newEndPosition = newEnd.Position.GetP();

            CircleParameters circleParameters;
            if (!MathUtils.CalculateCircleParameters(oldStartPosition, oldViaPosition, oldEndPosition, out circleParameters))
            {
                return null;
            }

            var start2EndVectorOld = oldEndPosition - oldStartPosition;
            var center2ViaVectorOld = oldViaPosition - circleParameters.Center;
            // This axis is left unnormalized because only the direction of the next cross product
            // matters, and that result is normalized.
            var axis = Vector3.Cross(start2EndVectorOld, center2ViaVectorOld);

            var start2EndVectorNew = newEndPosition - newStartPosition;
            // The new via lies on the old circle, perpendicular to the new chord within the old
            // arc plane, at one radius from the center.
            var orthogonalVector = Vector3.Cross(axis, start2EndVectorNew);
            orthogonalVector.Normalize();

            // Make vector with the direction toward the viaPos with lenght of radius.
            // In order to get the coordinate of the viaPos as if no rotation has occurred (centered view).
            orthogonalVector *= circleParameters.Radius;
            var result = Matrix.Identity;
            result.SetP(circleParameters.Center + orthogonalVector);
            newVia.Position = result;

            // Only do this if they're not added directly by the spline component
            if (AreSnapperPositions(new List<IPosition> { oldStart, oldVia, oldEnd, newStart, newEnd }))
            {
                var newPositions = new Collection<ISnapperPosition> { newVia };
                NormalInterpolation.InterpolateNormalsAndOrientationsCirc(
                    oldStart as ISnapperPosition,
                    oldVia as ISnapperPosition,
                    oldEnd as ISnapperPosition,
                    newStart as ISnapperPosition,
                    newEnd as ISnapperPosition,
                    newPositions,
                    ClampPointTo.Start);
            }
            // The segment type is set after interpolation so the returned via is always marked
            // circular, also when no interpolation ran.
            newVia.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Circ);
            return newVia;
        }

        /// <summary>
        /// Gets the new position on path.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="startPositionIndex">The start position index.</param>
        /// <param name="nextOrPrevPositionIndex">Index of the next position.</param>
        /// <param name="intermediatePositions">All skipped intermediate positions which needs to be kept for the new path.</param>
        /// <param name="distance">The distance.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>
        /// The new position.
        /// </returns>
        public ISnapperPosition GetNewPositionOnPath(IList<ISnapperPosition> positions, int startPositionIndex, out int nextOrPrevPositionIndex, out IList<ISnapperPosition> intermediatePositions, double distance, double tolerance)
        {
            // The out values are set first so they are defined on every return path, including the
            // null return.
            intermediatePositions = new List<ISnapperPosition>();
            nextOrPrevPositionIndex = -1;
            if (positions == null)
            {
                return null;
            }

            // A negative distance walks back from startPositionIndex. It is turned into a forward
            // distance from index 0 by adding the path length up to the start, for example -30
            // with 100 up to the start becomes 70 from the first position.
            var isRevert = distance < 0;
            ISnapperPosition newPosition;

            // In case the distance goes the other way around we need to invert the distance from the start position
            // we do this by changing the given distance value.
            if (isRevert)
            {
                double distToEnd = GetDistanceBetweenPositions(positions, 0, startPositionIndex);
                distance += distToEnd;
                // This fallback is returned when the walk finds no point; it is the first position
                // when walking back and the last position otherwise.
                newPosition = positions[0].Clone();
            }
            else
            {
                newPosition = positions.Last().Clone();
            }

            // Calculate the new position depending on the spline
            for (int i = (isRevert ? 0 : startPositionIndex); i < positions.Count - 1; ++i)
            {
                // The next position carries the segment type, so each position must have
                // DETECTED_SEGMENT_TYPE and DistanceToNext set, or the casts throw;
                // UpdatePositionDistancesAndDirections fills in the distances.
                var nextSegmentType = (DetectedSegmentType)positions[i + 1].GetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE);
                var distanceToNext = (double)positions[i].GetPropertyValue(SnapperPropertyNames.DistanceToNextPropertyName);

                // If the given distance is greater than the current distance to the next point,
                // subtracts the current distance from the given distance and continues to the next while, with the next position
                // otherwise the point with the given distance is found, adds it to the new positions
                if (distance > distanceToNext - tolerance)
                {
                    distance -= distanceToNext;
                }
                else
                {
                    newPosition = GetNewPositionOnPathWithinDistance(positions, out nextOrPrevPositionIndex, distance, tolerance, distanceToNext, isRevert, i, newPosition, nextSegmentType);
                    break;
                }
            }

            // When no point was found the index stays -1, and every position after the start (or
            // before it when walking back) counts as intermediate.
            intermediatePositions = GetIntermediatePositions(positions, startPositionIndex, nextOrPrevPositionIndex, isRevert);
            return newPosition;
        }

        /// <summary>
        /// Updates the position's distancesToNext and directions
        /// </summary>
        /// <param name="positions">The positions.</param>
        public void UpdatePositionDistancesAndDirections(IList<ISnapperPosition> positions)
        {
            if (positions == null)
            {
                return;
            }

            for (int i = 0; i < positions.Count; i++)
            {
                var prePreviousPosition = (i - 2) >= 0 ? positions[i - 2] : null;
                var previousPosition = (i - 1) >= 0 ? positions[i - 1] : null;
                var currentPosition = positions[i];
                // Processing runs forward, so a circular via updates earlier positions that later
                // iterations do not overwrite.
                CalculateDistancesAndDirections(prePreviousPosition, previousPosition, currentPosition, MathUtils.IsPositionCircVia(positions, i - 1));
            }
        }

        /// <summary>
        /// Calculate distances and directions
        /// Will modify the given previous position to retrive the tangent and distance to next, if the previousPosition is a fining "through" then modifies the prePreviousPosition so that its tangent and distance to next is from prePreviousPosition to currentPosition position
        /// </summary>
        /// <param name="prePreviousPosition">Position before the previous position</param>
        /// <param name="previousPosition">Position before the current position</param>
        /// <param name="currentPosition">The position after the previous position.</param>
        /// <param name="previousIsFirstCirc">True if previousPosition should be seen as the first fining "through" position</param>
        /// <returns>
        /// True if the current position is circ while the previous position is not the first circ position
        /// </returns>
        public bool CalculateDistancesAndDirections(ISnapperPosition prePreviousPosition, ISnapperPosition previousPosition, ISnapperPosition currentPosition, bool previousIsFirstCirc)
        {
            if (currentPosition == null)
            {
                return false;
            }

            // A current position with no segment type counts as linear.
            var currentIsCircOrFringVia = currentPosition.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Lin) == DetectedSegmentType.Circ;
            var updatePrevPos = currentIsCircOrFringVia && !previousIsFirstCirc;
            // For the end of an arc the tangents and distances come from the circle through the
            // three points, and the straight chord step below is skipped.
            if (currentIsCircOrFringVia && previousIsFirstCirc && previousPosition != null && prePreviousPosition != null)
            {
                CircleParameters circleParameters;
                if (MathUtils.CalculateCircleParameters(prePreviousPosition.Position.GetP(), previousPosition.Position.GetP(), currentPosition.Position.GetP(), out circleParameters))
                {
                    prePreviousPosition.SetPropertyValue(SnapperPropertyNames.TangentToNextPropertyName, circleParameters.Tangent1, true);
                    prePreviousPosition.SetPropertyValue(SnapperPropertyNames.DistanceToNextPropertyName, circleParameters.ArcLength12, true);

                    previousPosition.SetPropertyValue(SnapperPropertyNames.TangentFromPreviousPropertyName, circleParameters.Tangent2, true);
                    previousPosition.SetPropertyValue(SnapperPropertyNames.TangentToNextPropertyName, circleParameters.Tangent2, true);
                    previousPosition.SetPropertyValue(SnapperPropertyNames.DistanceToPreviousPropertyName, circleParameters.ArcLength12, true);
                    previousPosition.SetPropertyValue(SnapperPropertyNames.DistanceToNextPropertyName, circleParameters.ArcLength23, true);

                    currentPosition.SetPropertyValue(SnapperPropertyNames.TangentFromPreviousPropertyName, circleParameters.Tangent3, true);
                    currentPosition.SetPropertyValue(SnapperPropertyNames.DistanceToPreviousPropertyName, circleParameters.ArcLength23, true);
                    return updatePrevPos;
                }
            }

            if (previousPosition != null)
            {
                // Calculate the direction between the points
                var tangent = currentPosition.Position.GetP() - previousPosition.Position.GetP();

                // Calculate the distance between the points
                var distance = tangent.Length;

                // Positions closer than 0.001 reuse the previous incoming tangent, because the
                // difference vector is too short to give a usable direction.
                if (distance < 0.001)
                {
                    tangent = previousPosition.GetPropertyValueOrDefault<Vector3>(SnapperPropertyNames.TangentFromPreviousPropertyName);
                }

                tangent.Normalize();
                previousPosition.SetPropertyValue(SnapperPropertyNames.TangentToNextPropertyName, tangent, true);
                previousPosition.SetPropertyValue(SnapperPropertyNames.DistanceToNextPropertyName, distance, true);

                currentPosition.SetPropertyValue(SnapperPropertyNames.TangentFromPreviousPropertyName, tangent, true);
                currentPosition.SetPropertyValue(SnapperPropertyNames.DistanceToPreviousPropertyName, distance, true);
            }
            else
            {
                // The first position has no predecessor, so NaN marks its incoming tangent and
                // distance as undefined.
                currentPosition.SetPropertyValue(SnapperPropertyNames.TangentFromPreviousPropertyName, new Vector3(double.NaN, double.NaN, double.NaN), true);
                currentPosition.SetPropertyValue(SnapperPropertyNames.DistanceToPreviousPropertyName, double.NaN, true);
            }

            return updatePrevPos;
        }

        /// <summary>
        /// Determines whether the given position implements ISnapperPosition.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <returns></returns>
        private static bool AreSnapperPositions(IEnumerable<IPosition> positions)
        {
            foreach (var position in positions)
            {
                if (!(position is ISnapperPosition))
                {
                    return false;
                }
            }
            return true;
        }

        private static ISnapperPosition CloneOrNew(IPosition original)
        {
            var asSnapperPos = original as ISnapperPosition;
            if (asSnapperPos == null)
            {
                // Plain positions are wrapped into a new SnapperPosition with the Position only
                // and no properties.
                var pos = new SnapperPosition { Position = original.Position };
                return pos;
            }
            return asSnapperPos.Clone();
        }

        /// <summary>
        /// Calculates the new position on path depending on next segment type.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="distance">The distance.</param>
        /// <param name="nextSegmentType">Next type of the segment.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private ISnapperPosition CalculateNewPositionOnPathDependingOnNextSegmentType(IList<ISnapperPosition> positions, double distance, DetectedSegmentType nextSegmentType, int index)
        {
            if (positions == null)
            {
                return null;
            }

            ISnapperPosition newPosition;
            if (nextSegmentType == DetectedSegmentType.None || nextSegmentType == DetectedSegmentType.Spline || nextSegmentType == DetectedSegmentType.Lin)
            {
                // Add new position on current segment
                newPosition = AddPositionHelper.GetNewPositionOnLinear(positions[index], positions[index + 1], distance);
            }
            else
            {
                // Add new position on current segment
                var isEndPosOfCircular = MathUtils.IsPositionCircEnd(positions, index + 1);
                if (isEndPosOfCircular)
                {
                    // When the next position ends an arc, index is its via, so the arc is
                    // recomputed from index - 1 and the length of the first part of the arc is
                    // added to the distance.
                    distance += (double)positions[index - 1].GetPropertyValue(SnapperPropertyNames.DistanceToNextPropertyName);
                }

                // A circle segment needs positions[index + 2], or positions[index - 1] when it
                // ends an arc; an index outside the list throws.
                newPosition = AddPositionHelper.GetNewPositionOnCircle(isEndPosOfCircular ? positions[index - 1] : positions[index], isEndPosOfCircular ? positions[index] : positions[index + 1], isEndPosOfCircular ? positions[index + 1] : positions[index + 2], distance);
            }

            return newPosition;
        }

        /// <summary>
        /// Gets the added distance between the start and end index.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="endIndex">The end index.</param>
        /// <returns></returns>
        private double GetDistanceBetweenPositions(IList<ISnapperPosition> positions, int startIndex, int endIndex)
        {
            var distToEnd = 0.0;
            for (var i = startIndex; i < endIndex; i++)
            {
                distToEnd += (double)positions[i].GetPropertyValue(SnapperPropertyNames.DistanceToNextPropertyName);
            }

            return distToEnd;
        }

        /// <summary>
        /// Gets all positions between start position and new path position.
        /// </summary>
        /// <param name="positions">All the positions.</param>
        /// <param name="startPositionIndex">Start index of segment.</param>
        /// <param name="nextOrPrevPositionIndex">Index of the prev or next position.</param>
        /// <param name="isRevert">if set to <c>true</c> [is revert].</param>
        /// <returns></returns>
        private IList<ISnapperPosition> GetIntermediatePositions(IList<ISnapperPosition> positions, int startPositionIndex, int nextOrPrevPositionIndex, bool isRevert)
        {
            var intermediatePositions = new List<ISnapperPosition>();
            if (isRevert)
            {
                // When walking back, the collected positions run from just after the found index
                // up to the start, not including the start.
                for (var i = nextOrPrevPositionIndex == -1 ? 0 : nextOrPrevPositionIndex + 1; i < startPositionIndex; i++)
                {
                    intermediatePositions.Add(positions[i]);
                }
            }
            else
            {
                for (var i = startPositionIndex + 1; i < (nextOrPrevPositionIndex == -1 ? positions.Count : nextOrPrevPositionIndex); i++)
                {
                    intermediatePositions.Add(positions[i]);
                }
            }

            return intermediatePositions;
        }

        /// <summary>
        /// Gets the position that exactly has an u value at the given distance
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="nextOrPrevPositionIndex">Index of the next position.</param>
        /// <param name="distance">The distance.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="distanceToNext">The distance to next.</param>
        /// <param name="isRevert">if set to <c>true</c> [is revert].</param>
        /// <param name="i">The index i.</param>
        /// <param name="newPosition">The new position.</param>
        /// <param name="nextSegmentType">Next type of the segment.</param>
        /// <returns></returns>
        private ISnapperPosition GetNewPositionOnPathWithinDistance(IList<ISnapperPosition> positions, out int nextOrPrevPositionIndex, double distance, double tolerance, double distanceToNext, bool isRevert, int i, ISnapperPosition newPosition, DetectedSegmentType nextSegmentType)
        {
            ISnapperPosition result = newPosition;
            // A point clearly inside the segment is computed. One within tolerance of the segment
            // start reuses a clone of that position. Anything else is reported with index -1 and
            // keeps the fallback position.
            if (distance > tolerance && distance <= distanceToNext - tolerance)
            {
                nextOrPrevPositionIndex = isRevert ? i : i + 1;
                result = CalculateNewPositionOnPathDependingOnNextSegmentType(positions, distance, nextSegmentType, i);
            }
            else if (distance <= tolerance && distance >= -tolerance)
            {
                result = positions[i].Clone();
                nextOrPrevPositionIndex = isRevert ? i - 1 : i + 1;
            }
            else
            {
                nextOrPrevPositionIndex = -1;
            }

            return result;
        }
    }
}
