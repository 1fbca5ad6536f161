using System;
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.SplineRegression.Spline;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using Caliburn.Micro;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
	/// <summary>
	/// Stage that filters the type of positions for a line segment. 
	/// </summary>
	public class GeometryTypeDetection : IPathFilter
    {
		#region methods

		/// <summary>
		/// Reads the detection settings from the path and detects the segment types.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="snapperFocus"></param>
		public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
		{
			// A null path is ignored quietly, but a path missing either detection property reports
			// an error through the message service and leaves all positions unchanged.
			if (path == null)
				return;
			//get data from global Snapper Properties
			var mode = path.Properties.FirstOrDefault(x => x.Name == SnapperPropertyNames.DETECTION_MODE);
			// The precision factor is cast to int below, so any fractional part is dropped before
			// it selects the detection values.
			var detectionFactor = path.Properties.FirstOrDefault(x => x.Name == SnapperPropertyNames.DETECTION_PRECISION_FACTOR);

			if (mode == null || detectionFactor == null)
			{
				//Give error if Properties are not added to path
				IoC.Get<IMessageService>().AppendMessage("Properties for LIN CIRC detection not set", MessageLevel.Error);
				return;
			}
			new FourRangesLinearDetectionValues().GetDetectionValues(out double GeometryDivergence, out double LinDivergence, (int)detectionFactor.Value);


			// The focused segment is optional. A null focus just classifies the filtered segments.
			DetectSegmentTypes(path, snapperFocus?.FilteredFocusedSegment, (DetectionMode)mode.Value, LinDivergence, GeometryDivergence);

		}

        /// <summary>
        /// Detects the segment types on the given paths. 
        /// </summary>
        /// <param name="snapperPath"></param>
        /// <param name="focusedSegment"></param>
        /// <param name="mode"></param>
        /// <param name="cpTolerance"></param>
        /// <param name="divergence"></param>
        public void DetectSegmentTypes(ISnapperPath snapperPath, ISnapperSegment focusedSegment, DetectionMode mode, double cpTolerance, double divergence)
        {
            if (snapperPath == null)
                return;

            // A focused segment outside the filtered list is labelled on its own first, with the
            // same mode and tolerances, so it gets a type even though the loop below never visits
            // it.
            if (focusedSegment != null && !snapperPath.FilteredSegments.Contains(focusedSegment))
            {
                if (mode == DetectionMode.Lin)
                    SetAllPositionsTo(new List<ISnapperSegment> { focusedSegment }, DetectedSegmentType.Linear);
                else if (mode == DetectionMode.Spline)
                    SetAllPositionsTo(new List<ISnapperSegment> { focusedSegment }, DetectedSegmentType.Spline_Segment);
                else
                {
                    ClassifySegments(new List<ISnapperSegment> { focusedSegment }, mode, cpTolerance, divergence);
                }
            }



            // Pure Lin or pure Spline mode labels every position directly without any geometry
            // test. Only combined modes reach the classifier.
            if (mode == DetectionMode.Lin)
            {
                SetAllPositionsTo(snapperPath.FilteredSegments, DetectedSegmentType.Linear);
            }
            else if (mode == DetectionMode.Spline)
            {
                SetAllPositionsTo(snapperPath.FilteredSegments, DetectedSegmentType.Spline_Segment);
            }
            else
            {
                ClassifySegments(snapperPath.FilteredSegments, mode, cpTolerance, divergence);
            }
        }

        /// <summary>
        /// Calculate circle based on three points and check divergence.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="divergence"></param>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        private bool CalcAndTestCirc(Vector3 point1, Vector3 point2, Vector3 point3, double divergence, out Vector3 center, out double radius)
        {
            // If no center can be found, for example for collinear points, the three points are
            // not treated as an arc.
            if (!CalcRadiusAndCenter(point1, point2, point3, out center, out radius))
                return false;

            // Each chord's half length and the radius give the distance from the center to the
            // chord midpoint. The radius minus that distance is the arc's bulge over the chord.
            // Example: radius 10 and chord 12 give sqrt(100 - 36) = 8, so the bulge is 2.
            var dist12 = Vector3.Subtract(point2, point1).Length;
            // Despite its name, this is the chord from point2 to point3.
            var dist13 = Vector3.Subtract(point3, point2).Length;

            var point1Radius = Math.Sqrt(Math.Pow(radius, 2)- Math.Pow(dist12/2,2)); //pythagoras
            var point3Radius = Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(dist13 / 2, 2)); //pythagoras

            // The arc is rejected if either chord bulges more than the divergence, so a large
            // divergence accepts flatter arcs.
            if (radius - point1Radius > divergence ||  radius - point3Radius > divergence) //test divergence
            {
                return false;
            }
            return true;
        }

	    /// <summary>
        /// Calculate circle based on three points.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        private bool CalcRadiusAndCenter(Vector3 point1, Vector3 point2, Vector3 point3, out Vector3 center, out double radius)
        {
            // The radius stays NaN when no center exists, so callers must check the return value
            // before using it.
            radius = double.NaN;
            if (!MathUtils.CalcCircleCenter(point1, point2, point3, out center))
                return false;

            radius = Vector3.Subtract(center, point1).Length;
            radius += Vector3.Subtract(center, point2).Length;
            radius += Vector3.Subtract(center, point3).Length;

            // Averaging the three center distances evens out small numeric differences between
            // them.
            radius = radius / 3; //average radius  from 3 points

            return true;
        }

        /// <summary>
        /// This works on a sliding window of exactly four positions. It labels positions 1 to 3 of
        /// the window and returns how many of the following windows to skip: 0 after a line or an
        /// arc, 2 after a spline, and 1 when a line or spline directly follows an arc.
        /// </summary>
        private int CheckForSegmentTypes(IList<ISnapperPosition> posList, DetectionMode mode, double cpTolerance, double linTolerance, double divergence, ref DetectedSegmentType prevSegmentType)
        {
            const double _LineAngleTolerance = 0.01;

            // Any other window size labels nothing and skips nothing.
            if (posList.Count != 4)
                return 0;

            var point1 = posList[0].Position.GetP();
            var point2 = posList[1].Position.GetP();
            var point3 = posList[2].Position.GetP();
            var point4 = posList[3].Position.GetP();

            var V1 = Vector3.Subtract(point1, point2);
            var V2 = Vector3.Subtract(point2, point3);
            var V3 = Vector3.Subtract(point3, point4);

            V1.Normalize();
            V2.Normalize();
            V3.Normalize();

            // For unit vectors, the length of the cross product is the sine of the angle between
            // them. A value near zero means the two consecutive legs run in one straight line.
            var A1 = Vector3.Cross(V1, V2);
            var A2 = Vector3.Cross(V2, V3);


            // Only one of the two corners needs to be straight for the whole window to count as
            // straight.
            if (A1.Length < linTolerance || A2.Length < linTolerance) //all points lie on one straight line so they are linear segments
            {
                if ((mode & DetectionMode.Lin) != DetectionMode.Lin)
                    return SetSegmentTypeSpline(posList, ref prevSegmentType);
                else
                   return SetSegmentTypeLinear(posList, ref prevSegmentType);

            }
            // After normalizing, A1 and A2 are the normals of the planes spanned by each pair of
            // legs.
            A1.Normalize();
            A2.Normalize();

            //If the normal vectors A1 and A2 are the same (difference < _LimAngle), the segment lies on one plane.
            if (Math.Abs(Vector3.Dot(A1, A2)) - 1 < _LineAngleTolerance)
            {
                // Both overlapping three-point arcs must pass the bulge test, and their centers
                // must lie within cpTolerance of each other. Only then, and only with the Circ
                // flag set, is the window an arc.
                var circleCalced = CalcAndTestCirc(point1, point2, point3, divergence, out Vector3 center1, out double radius1);
                circleCalced &= CalcAndTestCirc(point2, point3, point4, divergence, out Vector3 center2, out double radius2);

                //Check if circle center from 1st and 2nd arc segment are in a similar pos
                if (Math.Abs(Vector3.Subtract(center1, center2).Length) < cpTolerance && (mode & DetectionMode.Circ) == DetectionMode.Circ && circleCalced)
                {
                    SetSegmentTypeCirc(posList, ref prevSegmentType);
                    return 0;
                }   
            }

            //check for spline
            return DetectSplineSegement(posList, mode, divergence, ref prevSegmentType);
        }

        /// <summary>
        /// interpolate spline and check divergence to line segment 
        /// </summary>
        /// <param name="posList"></param>
        /// <param name="divergence"></param>
        /// <returns></returns>
        private bool CheckIfSpline(IList<ISnapperPosition> posList, double divergence)
        {
            if (posList.Count != 4)
                return false;

            // The first fit repeats the first position as its own leading point, so the start leg
            // point1 to point2 is also checked.
            Point point1 = new Point(posList[0]);
            Point point2 = point1;
            var point3 = new Point(posList[1]);
            var point4 = new Point(posList[2]);

            if (MaxSplineDeviationOnLine(new Point(posList[0]), point2, point3, point4) > divergence)
                return false;

            point1 = new Point(posList[0]);
            point2 = new Point(posList[1]);
            point3 = new Point(posList[2]);
            point4 = new Point(posList[3]);
            if (MaxSplineDeviationOnLine(point1, point2, point3, point4) > divergence)
                return false;

            // The last fit repeats the final position, so the end leg point3 to point4 is also
            // checked. Any fit that strays beyond the divergence rejects the spline.
            if (MaxSplineDeviationOnLine(point2, point3, point4, point4) > divergence)
                return false;

            return true;
        }

        /// <summary>
        /// check if additional points must be labeled as circle  or setting all positions to one given segment type
        /// </summary>
        /// <param name="segmentList"></param>
        /// <param name="positionList"></param>
        /// <param name="mode"></param>
        /// <param name="divergence"></param>
        /// <param name="linTol"></param>
        private void CheckPositionList(ICollection<ISnapperSegment> segmentList, IList<ISnapperPosition> positionList, DetectionMode mode, 
            double divergence, double linTol)
        {
            // Three positions remain only when the whole input had exactly three, since the
            // sliding window is kept at four otherwise. That set gets one arc test instead of the
            // four-point test.
            if (positionList.Count == 3)
            {
                var point1 = positionList[0].Position.GetP();
                var point2 = positionList[1].Position.GetP();
                var point3 = positionList[2].Position.GetP();

                var V1 = Vector3.Subtract(point1, point2);
                var V2 = Vector3.Subtract(point2, point3);
                V1.Normalize();
                V2.Normalize();

                var A1 = Vector3.Cross(V1, V2);
                // The middle and last positions become Circular only if the corner is not straight
                // and the arc passes the bulge test.
                if (A1.Length >= linTol && CalcAndTestCirc(point1, point2, point3, divergence, out _, out _))
                {
                    positionList[1].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Circular);
                    positionList[2].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Circular);
                }
                else
                {
                    SetAllPositionsTo(segmentList, (mode & DetectionMode.Lin) == DetectionMode.Lin ? DetectedSegmentType.Linear : DetectedSegmentType.Spline_Segment);
                }
            }

            // With fewer than three positions no shape can be judged, so everything gets the
            // mode's default type.
            if(positionList.Count < 3)
                SetAllPositionsTo(segmentList, (mode & DetectionMode.Lin) == DetectionMode.Lin ? DetectedSegmentType.Linear : DetectedSegmentType.Spline_Segment);
            

            //Last pos of segment has no type gap inbetween
            SetLastPosition(positionList, mode);
        }

        /// <summary>
        /// Check the current window of positions unless positions are to be skipped
        /// </summary>
        /// <param name="positionList"></param>
        /// <param name="mode"></param>
        /// <param name="nrPosToSkip"></param>
        /// <param name="cpTolerance"></param>
        /// <param name="divergence"></param>
        /// <param name="linTol"></param>
        /// <param name="prevSegmentType"></param>
        private void CheckSegmentWithNextPosition(IList<ISnapperPosition> positionList, DetectionMode mode, ref int nrPosToSkip, double cpTolerance, double divergence, double linTol, ref DetectedSegmentType prevSegmentType)
        {
            // The window is capped at four positions by dropping the oldest one.
            if (positionList.Count > 4)
            {
                positionList.RemoveAt(0);
            }

            // While skips remain, windows are consumed without testing, because the previous
            // result already labelled these positions.
            if (positionList.Count == 4 && nrPosToSkip <= 0)
                nrPosToSkip = CheckForSegmentTypes(positionList, mode, cpTolerance, linTol, divergence, ref prevSegmentType);
            else
                nrPosToSkip--;
        }


        /// <summary>
        /// Classfies the segments based on the given tolerances.
        /// </summary>
        /// <param name="segmentList"></param>
        private void ClassifySegments(ICollection<ISnapperSegment> segmentList, DetectionMode mode, double cpTolerance, double divergence)
        {
            // This is the straightness limit on the sine of the corner angle, so very small bends
            // still count as straight.
            const double _Tolerance = 0.0000000015;
	        // Starting as Linear means the first result is not mistaken for the arc-follow-up
	        // case.
	        var lastSegmentType = DetectedSegmentType.Linear;

            if (segmentList == null) return;

	        // Only the very first position of the whole list gets the default type here. Windows
	        // label only from their second position onward.
	        var isFirstPosition = false;
            var positionsToSkip = 0;
	        // Despite its name, this window holds up to four positions.
	        var lastThreePositions = new List<ISnapperPosition>();


			foreach (var segment in segmentList)
            {
                foreach (var position in segment.Positions)
                {
                    lastThreePositions.Add(position);

                    if (!isFirstPosition)
                    {
                        isFirstPosition = true;
                        position.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, (mode & DetectionMode.Lin) == DetectionMode.Lin ? DetectedSegmentType.Linear : DetectedSegmentType.Spline_Segment);
                    }

                    CheckSegmentWithNextPosition(lastThreePositions, mode,  ref positionsToSkip, cpTolerance, divergence, _Tolerance, ref lastSegmentType );
                }
            }

            CheckPositionList(segmentList, lastThreePositions, mode, divergence, _Tolerance);
        }

        /// <summary>
        /// returns nmber points which could be skipped for checking => makes algorith faster. spline is also used in detection to have better order of detection methods
        /// </summary>
        /// <param name="posList"></param>
        /// <param name="mode"></param>
        /// <param name="divergence"></param>
        /// <param name="prevSegmentType"></param>
        /// <returns></returns>
        private int DetectSplineSegement(IList<ISnapperPosition > posList, DetectionMode mode, double divergence, ref DetectedSegmentType prevSegmentType)
        {
            // Without the Lin flag every non-arc window is a spline. With Lin set, a window is a
            // spline only if the Spline flag is set and the curve stays within the divergence.
            if ((mode & DetectionMode.Lin) != DetectionMode.Lin || ((mode & DetectionMode.Spline) == DetectionMode.Spline && CheckIfSpline(posList, divergence)))
            {
                return SetSegmentTypeSpline(posList, ref prevSegmentType);
            }

            return SetSegmentTypeLinear(posList, ref prevSegmentType);
        }

        /// <summary>
        /// maximum deviation of a spline to a line segments
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="point4"></param>
        /// <returns></returns>
        private double MaxSplineDeviationOnLine(Point point1, Point point2, Point point3, Point point4)
        {           
            // The curve is sampled at 50 parameter steps from MT[0] upward, and the last step
            // stops one step short of MT[3].
            const double tsteps = 50;
            var thisSp = new Spline(new List<Point> { point1, point2, point3, point4 });

            // The deviation is measured against the infinite line through point2 and point3, the
            // middle leg of the four points.
            var linVect = Vector3.Subtract(point3.Vector, point2.Vector); linVect.Normalize();

            double tStepSize = (thisSp.MT[3] - thisSp.MT[0]) / tsteps;
            double T = thisSp.MT[0];

            var retVal = 0.0;
            for (var i = 0; i < tsteps; i++)
            {
                var spPoint = thisSp.EvaluateAt(T).Vector;
                T += tStepSize;
                // Samples that evaluate to NaN are skipped. If every sample is NaN the result is
                // 0, which counts as within tolerance.
                if (double.IsNaN(spPoint.Length))
                    continue;

                var distance = MathUtils.DistPointOfLine(spPoint, point2.Vector, linVect); 

                if (distance > retVal)
                {
                    retVal = distance;
                }
            }
            return retVal;
        }

        /// <summary>
        /// sets a DetectionType for all positions in the list of segments. 
        /// This is a helper method to faster detect the detection mode, if user is already aware that his path has a given path type
        /// </summary>
        /// <param name="segmentList"></param>
        /// <param name="segmentType"></param>
        private void SetAllPositionsTo(ICollection<ISnapperSegment> segmentList, DetectedSegmentType segmentType)
        {
            foreach (var s in segmentList)
            {
                foreach(var pos in s.Positions)
                {
                    pos.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, segmentType);
                }
            }
        }

	    /// <summary>
	    /// sets a DetectionType for last postion in position list
	    /// </summary>
	    /// <param name="posList"></param>
	    /// <param name="mode"></param>
	    private void SetLastPosition(IList<ISnapperPosition> posList, DetectionMode mode)
	    {
		    foreach (var pos in posList)
		    {
			    // Only positions without any type yet are filled, so labels set by the window
			    // checks are kept.
			    var existingProperty = pos.Properties.FirstOrDefault(x => x.Name == SnapperPropertyNames.DETECTED_SEGMENT_TYPE);
				if (existingProperty == null)
					pos.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, 
						(mode & DetectionMode.Lin) == DetectionMode.Lin ? DetectedSegmentType.Linear : DetectedSegmentType.Spline_Segment);
		    }
	    }

        /// <summary>
        /// sets a DetectionType for all positions in  given list a circle
        /// </summary>
		/// <param name="posList"></param>
		/// <param name="prevSegmentType"></param>
		private void SetSegmentTypeCirc(IList<ISnapperPosition> posList, ref DetectedSegmentType prevSegmentType)
        {
            // Index 0 is skipped because the previous window already labelled it.
            for (int i = 1; i < posList.Count; i++)
            {
                posList[i].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Circular);
            }

            prevSegmentType = DetectedSegmentType.Circular;
            return;
        }


        /// <summary>
        /// sets a DetectionType for all positions in  given list a linear segment
        /// </summary>
        /// <param name="posList"></param>
        /// <param name="prevSegmentType"></param>
        private int SetSegmentTypeLinear(IList<ISnapperPosition> posList, ref DetectedSegmentType prevSegmentType)
        {
            // After an arc, one window is skipped without labelling and the previous type is
            // reset, so the arc's last positions are not overwritten.
            if (prevSegmentType == DetectedSegmentType.Circular) //solves a bug at joint segmenting where we drop down to lin in case of detected CP
            {
                prevSegmentType = DetectedSegmentType.Linear;
                return 1;
            }

            // Only the second position is labelled, and the window then moves on by one position.
            posList[1].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
            prevSegmentType = DetectedSegmentType.Linear;

            return 0;
        }

        /// <summary>
        /// sets a DetectionType for all positions in  given list a spline
        /// </summary>
        /// <param name="posList"></param>
        /// <param name="prevSegmentType"></param>
        private int SetSegmentTypeSpline(IList<ISnapperPosition> posList, ref DetectedSegmentType prevSegmentType)
        {
            // This mirrors the linear case: after an arc, skip one window and keep the arc's
            // labels.
            if (prevSegmentType == DetectedSegmentType.Circular) //if previous type was circ a user has probably pressed circ detection a second time. This should not do anything and skips all positions since a circle is already detected
            {
                prevSegmentType = DetectedSegmentType.Linear;
                return 1;
            }
            posList[1].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Spline_Segment);
            posList[2].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Spline_Segment);
            posList[3].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Spline_Segment);

            prevSegmentType = DetectedSegmentType.Spline_Segment;
            // Three positions are labelled at once, so the next two windows are skipped.
            return 2; //in case of only LIN detectiontype 2 segments could be skipped
        }

    #endregion
}
}
