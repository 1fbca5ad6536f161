/*
 * Assigns orientation frames to the snapper positions of the path's filtered segments, and of a
 * focused segment that is not among them, while keeping each position's point. GenerateOrientation
 * slides a window of up to three positions along each segment and passes it to
 * CalculateAndSetOrientation. That method orients the window's first position from circle tangents
 * when the next two positions are marked arc-detected, and otherwise from a path direction.
 * CheckLastPositions then orients the positions left at the end of the segment. SetOrientation
 * builds each frame from that direction and a surface normal chosen by the alignment that Filter
 * reads, so Filter must set both fields before generation starts.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    using System.Collections.Generic;
    using TelveVo.Create3D;
    using TelveVo.UX.PathSnapper;

    using Shared;
    using Shared.Enums;
    using Shared.Extensions;
    using Shared.Utilities;

    public class OrientationGenerator : IPathFilter, IPathSnapperStage
    {
        /// <summary>
        /// Normal choice read in Filter; SetOrientation throws NotSupportedException for any value
        /// other than NormalR, NormalL or Bisector.
        /// </summary>
        private NormalAsOffsetReference _normalDirection;

        /// <summary>
        /// Position just before the current window: either the one dropped from the window or the
        /// last position of the previous segment; null at the start of each generation run.
        /// </summary>
        private ISnapperPosition lastPosition = null;

        /// <inheritdoc/>
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            // When the path or its filtered segments fail the null-and-validity check, no position
            // is changed.
            if (!Utils.IsNotNullAndIsValid(path) || !Utils.IsNotNullAndIsValid(path.FilteredSegments))
            {
                return;
            }

            // A missing alignment property falls back to the right-hand normal.
            this._normalDirection = path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.ORIENTATIONALIGNMENT, NormalAsOffsetReference.NormalR);
            // Cleared so the first window has no previous position rather than one left over from
            // an earlier Filter call.
            this.lastPosition = null;
            this.GenerateOrientation(path.FilteredSegments);

            if (snapperFocus?.FilteredFocusedSegment != null && !path.FilteredSegments.Contains(snapperFocus.FilteredFocusedSegment))
            {
                // Cleared again so the focused segment is not joined to the end of the path's last
                // segment.
                this.lastPosition = null;
                this.GenerateOrientation(new List<ISnapperSegment> { snapperFocus.FilteredFocusedSegment });
            }
        }

        /// <summary>
        /// Orients the window's first position and returns true only when the arc branch also
        /// oriented the second, which tells GenerateOrientation to skip the next window, whose
        /// first position that is.
        /// </summary>
        private bool CalculateAndSetOrientation(IList<ISnapperPosition> posList)
        {
            // Arc detection for circular movement
            CircleParameters circleParameters = new CircleParameters();

            if (posList[1].GetPropertyValueOrDefaultValue<DetectedSegmentType>(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.NotDetected).Equals(DetectedSegmentType.ArcDetected))
            {
                if (posList[2].GetPropertyValueOrDefaultValue<DetectedSegmentType>(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.NotDetected).Equals(DetectedSegmentType.ArcDetected))
                {
                    // Both following positions must be arc-detected and the three points must
                    // yield circle parameters; otherwise control falls through to the straight
                    // path direction.
                    if (MathUtils.CalculateCircleParameters(posList[0].Position.GetP(), posList[1].Position.GetP(), posList[2].Position.GetP(), out circleParameters))
                    {
                        this.SetOrientation(posList[0], circleParameters.Tangent1);
                        this.SetOrientation(posList[1], circleParameters.Tangent2);
                        return true;
                    }
                }
            }

            // Calculate path direction and set the orientation to the first position.
            Vector3 pathDirection = new Vector3();
            // lastPosition supplies the point before the window; it is null for the first window
            // of the first segment and after a reset.
            MathUtils.GetPathDirection(this.lastPosition?.Position, posList[0].Position, posList[1].Position, ref pathDirection);

            this.SetOrientation(posList[0], pathDirection);

            return false;
        }

        /// <summary>
        /// Orients the positions that the sliding window never placed first: the middle and last
        /// when three remain, or both when the segment had only two; with one or none it does
        /// nothing.
        /// </summary>
        private void CheckLastPositions(IList<ISnapperPosition> posList)
        {
            // Arc detection for circular movement
            CircleParameters circleParameters = new CircleParameters();

            Vector3 pathDirection;
            if (posList.Count == 3)
            {
                if (posList[1].GetPropertyValueOrDefaultValue<DetectedSegmentType>(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.NotDetected).Equals(DetectedSegmentType.ArcDetected))
                {
                    if (posList[2].GetPropertyValueOrDefaultValue<DetectedSegmentType>(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.NotDetected).Equals(DetectedSegmentType.ArcDetected))
                    {
                        if (MathUtils.CalculateCircleParameters(posList[0].Position.GetP(), posList[1].Position.GetP(), posList[2].Position.GetP(), out circleParameters))
                        {
                            // The middle and last positions get tangents here, because the final
                            // window may have been skipped after an arc.
                            this.SetOrientation(posList[1], circleParameters.Tangent2);
                            this.SetOrientation(posList[2], circleParameters.Tangent3);
                            return;
                        }
                    }
                }

                // Calculate path directions and set the orientations to the last two positions.
                pathDirection = new Vector3();
                // pathDirection is passed by reference and reused: first for the middle position
                // with both neighbours, then for the end position with no next point.
                MathUtils.GetPathDirection(posList[0].Position, posList[1].Position, posList[2].Position, ref pathDirection);

                this.SetOrientation(posList[1], pathDirection);

                MathUtils.GetPathDirection(posList[1].Position, posList[2].Position, null, ref pathDirection);

                this.SetOrientation(posList[2], pathDirection);
            }
            else if (posList.Count == 2)
            {
                // Calculate path direction and set the orientation to both positions.
                pathDirection = new Vector3();
                // No previous point is used here, so both positions share the direction of the
                // two-point segment.
                MathUtils.GetPathDirection(null, posList[0].Position, posList[1].Position, ref pathDirection);

                this.SetOrientation(posList[0], pathDirection);
                this.SetOrientation(posList[1], pathDirection);
            }
        }

        /// <summary>
        /// Example with positions p0 to p4 and no arcs: windows [p0,p1,p2], [p1,p2,p3] and
        /// [p2,p3,p4] orient p0, p1 and p2, and CheckLastPositions orients p3 and p4. An arc at
        /// [p1,p2,p3] orients p1 and p2, so [p2,p3,p4] is skipped.
        /// </summary>
        private void GenerateOrientation(ICollection<ISnapperSegment> segmentList)
        {
            bool skip = false;
            foreach (ISnapperSegment segment in segmentList)
            {
                List<ISnapperPosition> posList = new List<ISnapperPosition>();

                foreach (ISnapperPosition pos in segment.Positions)
                {
                    posList.Add(pos);

                    // Keeps at most three positions; the dropped one becomes the previous point
                    // for the next window.
                    if (posList.Count > 3)
                    {
                        this.lastPosition = posList[0];
                        posList.RemoveAt(0);
                    }

                    // A skipped window resets skip through the else branch, so only one window is
                    // skipped per arc; windows with fewer than three positions also reset it, so a
                    // segment start never inherits a skip.
                    if (posList.Count == 3 && !skip)
                    {
                        skip = this.CalculateAndSetOrientation(posList);
                    }
                    else
                    {
                        skip = false;
                    }
                }

                this.CheckLastPositions(posList);

                if (posList.Count > 0)
                {
                    // The segment's last position becomes the previous point for the next
                    // segment's first window.
                    this.lastPosition = posList[posList.Count - 1];
                }
            }
        }

        /// <summary>
        /// Replaces the position's matrix with one whose N column is the normalized path direction,
        /// whose A column is the chosen normal, whose O column is their normalized cross product,
        /// and whose point is kept; any earlier rotation is discarded.
        /// </summary>
        private void SetOrientation(ISnapperPosition snapperPosition, Vector3 pathDirection)
        {
            // Determine normal direction
            Vector3 surfaceNormalR = snapperPosition.GetPropertyValueOrDefaultValue(SnapperPropertyNames.SurfaceNormalRPropertyName, new Vector3(1, 0, 0));
            // Missing normals default to the X axis.
            Vector3 surfaceNormalL = snapperPosition.GetPropertyValueOrDefaultValue(SnapperPropertyNames.SurfaceNormalLPropertyName, new Vector3(1, 0, 0));
            Vector3 normalDirection;

            switch (this._normalDirection)
            {
                case NormalAsOffsetReference.NormalR:
                    {
                        normalDirection = surfaceNormalR;
                        break;
                    }

                case NormalAsOffsetReference.NormalL:
                    {
                        normalDirection = surfaceNormalL;
                        break;
                    }

                case NormalAsOffsetReference.Bisector:
                    {
                        // Bisector example: NormalR (0,0,1) and NormalL (1,0,0) sum to (1,0,1),
                        // which normalizes to about (0.707,0,0.707).
                        normalDirection = Vector3.Add(surfaceNormalR, surfaceNormalL);
                        normalDirection.Normalize();
                        break;
                    }

                default:
                    throw new System.NotSupportedException(this._normalDirection.ToString() + " was not expected in enum NormalAsOffsetReference");
            }

            // Set the orientation
            Matrix orientation = Matrix.Identity;
            pathDirection.Normalize();
            orientation.SetN(pathDirection);

            orientation.SetA(normalDirection);

            // The cross product is taken as normal × direction; swapping the operands would flip
            // the O column.
            Vector3 crossProduct = Vector3.Cross(normalDirection, pathDirection);
            crossProduct.Normalize();
            orientation.SetO(crossProduct);

            orientation.SetP(snapperPosition.Position.GetP());

            orientation.Uniform();
            snapperPosition.Position = orientation;
        }
    }
}
