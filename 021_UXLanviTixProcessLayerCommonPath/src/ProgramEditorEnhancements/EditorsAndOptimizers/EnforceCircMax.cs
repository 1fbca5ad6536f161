/*
 * Splits circular arcs whose sweep exceeds a maximum angle set on the path into several smaller
 * arcs on the same circle. Filter reads CIRCGENERATIONMAXANGLE in degrees, stores it in radians,
 * then processes the path's filtered segments and, separately, the focused segment when it is not
 * among them. Within the segments, FilterPositions slides a three-position window, and where
 * CIRC-marked positions form start, auxiliary and end points, CheckCirc queues arcs that sweep too
 * far. SplitCircle then replaces each queued auxiliary point with evenly spaced points.
 * maxCircAngle must be set before the private Filter runs, as CheckCirc and SplitCircle both read
 * it.
 */
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class EnforceCircMax : IPathFilter, IPathSnapperStage
    {
        #region Data

        /// <summary>
        /// Maximum sweep in radians, refreshed at the start of each public Filter call.
        /// </summary>
        private double maxCircAngle;

        #endregion

        #region Methods

        #region IPathFilter

		public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            ISnapperProperty circGenerationMaxAngleProp = path?.GetProperty(SnapperPropertyNames.CIRCGENERATIONMAXANGLE);
            if (circGenerationMaxAngleProp == null)
            {
                return;
            }

            // Degrees to radians, for example 90 gives about 1.571; the property value is unboxed
            // as a double.
            maxCircAngle = (double)circGenerationMaxAngleProp.Value / 180 * System.Math.PI;

            // Check for zero or negative values
            if (maxCircAngle <= 0)
            {
                // We do not need to do anything if no proper max angle is specified
                return;
            }

            if (path != null)
            {
                Filter(path.FilteredSegments);
            }

            ISnapperSegment focusedSegment = snapperFocus?.FilteredFocusedSegment;

            if (focusedSegment != null)
            {
                // The focused segment is handled separately only when it is not already in the
                // filtered list, so it is never processed twice; its window starts fresh.
                if (path == null || !path.FilteredSegments.Contains(focusedSegment))
                {
                    IList<ISnapperSegment> focusedSegmentList = new List<ISnapperSegment>();
                    focusedSegmentList.Add(focusedSegment);
                    Filter(focusedSegmentList);
                }
            }
        }

        /// <summary>
        /// Angle12 plus Angle23 is the sweep from pos1 through pos2 to pos3; only arcs above
        /// maxCircAngle are queued, together with their computed circle parameters for SplitCircle.
        /// </summary>
        private void CheckCirc(ISnapperPosition pos1, ISnapperPosition pos2, ISnapperPosition pos3,
                               ICollection < CirclePointsAndPrameters > circlesToBeSplit)
        {
            Vector3 p1 = pos1.Position.GetP();
            Vector3 p2 = pos2.Position.GetP();
            Vector3 p3 = pos3.Position.GetP();

            CircleParameters calcCircleParameters = new CircleParameters();
            MathUtils.CalculateCircleParameters(p1, p2, p3, out calcCircleParameters);
            if (calcCircleParameters.Angle12 + calcCircleParameters.Angle23 > maxCircAngle)
            {
                circlesToBeSplit.Add(new CirclePointsAndPrameters
                {
                    pos1             = pos1,
                    pos2             = pos2,
                    pos3             = pos3,
                    circleParameters = calcCircleParameters

                });
            }
        }

        /// <summary>
        /// The window variables are declared outside the segment loop, so a circle can span the end
        /// of one segment and the start of the next. Splits are applied only after a segment's
        /// positions have been enumerated.
        /// </summary>
        private void Filter(IList < ISnapperSegment > segments)
        {
            ISnapperPosition pos1 = null;
            ISnapperPosition pos2 = null;
            bool pos2IsCircAux = false;
            foreach (ISnapperSegment seg in segments)
            {
                IList < CirclePointsAndPrameters > circlesToBeSplit = new List < CirclePointsAndPrameters >();
                foreach (ISnapperPosition pos in seg.Positions)
                {
                    FilterPositions(ref pos1, ref pos2, pos, ref pos2IsCircAux, circlesToBeSplit);
                }

                foreach (CirclePointsAndPrameters element in circlesToBeSplit)
                {
                    foreach (ISnapperSegment other in segments)
                    {
                        if (other != seg)
                        {
                            // The auxiliary point is removed from every other segment in the list,
                            // so only this segment keeps the arc, as its replacement points.
                            other.Positions.Remove(element.pos2);
                        }
                    }
                    SplitCircle(element, seg);
				}
            }
        }

        /// <summary>
        /// Each CIRC-marked position toggles pos2IsCircAux, and any other position clears it. For A
        /// (none), B (CIRC), C (CIRC): at B the flag is false, so nothing is checked and it turns
        /// true; at C, CheckCirc(A, B, C) runs and the flag turns false.
        /// </summary>
        private void FilterPositions(ref ISnapperPosition pos1, ref ISnapperPosition pos2, ISnapperPosition pos3,
                                     ref bool pos2IsCircAux, ICollection < CirclePointsAndPrameters > circlesToBeSplit)
        {
            ISnapperProperty detSegmentTypeProp = pos3.GetProperty(SnapperPropertyNames.DETECTED_SEGMENT_TYPE);
            DetectedSegmentType detectedSegmentType = detSegmentTypeProp != null ? (DetectedSegmentType)detSegmentTypeProp.Value : DetectedSegmentType.NONE;
            if (detectedSegmentType == DetectedSegmentType.CIRC)
            {
                if (pos2IsCircAux && pos1 != null)
                {
                    CheckCirc(pos1, pos2, pos3, circlesToBeSplit);
                }
                pos2IsCircAux = !pos2IsCircAux;
            }
            else
            {
                pos2IsCircAux = false;
            }
            pos1 = pos2;
            pos2 = pos3;
        }

		private void SplitCircle(CirclePointsAndPrameters circle, ISnapperSegment segment)
        {
            // segCnt = ceil(total sweep / max), so 200 degrees with a 90 degree max gives 3
            // sub-arcs; iCnt = 5 new points between pos1 and pos3. The step is half a sub-arc's
            // share of the summed arc lengths, so new points alternate between sub-arc midpoints
            // and sub-arc ends.
            int segCnt = System.Convert.ToInt32(System.Math.Ceiling((circle.circleParameters.Angle12 + circle.circleParameters.Angle23) / maxCircAngle));
            int iCnt = segCnt * 2 - 1;
            double dAngle = (circle.circleParameters.ArcLength12 + circle.circleParameters.ArcLength23) / segCnt / 2;

            // pos2 is removed before looking up pos1, so inserting at index + i places the new
            // points in order right after pos1; pos2 is still passed below to define the circle.
            segment.Positions.Remove(circle.pos2);
            int index = segment.Positions.IndexOf(circle.pos1);

            for (int i = 1; i <= iCnt; i++)
            {
                double curAngle = dAngle * i;
                ISnapperPosition addPos = AddPositionHelper.GetNewPositionOnCircle(circle.pos1, circle.pos2, circle.pos3, curAngle);
                // Marking new points CIRC lets later stages read them with the same alternating
                // auxiliary/end pattern.
                addPos.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.CIRC);
                segment.Positions.Insert(index + i, addPos);
            }
        }

        #endregion

        #endregion
    }
}
