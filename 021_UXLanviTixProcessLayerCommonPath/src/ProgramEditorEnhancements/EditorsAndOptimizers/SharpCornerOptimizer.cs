namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.CoreUtil.ExtensionMethods;

    using global::Landalia.Logging;

    using TelveVo.Create3D;
    using TelveVo.UX.PathSnapper;

    using UX.LanviTix.ProcessLayer.Common.Path.Properties;
    using UX.LanviTix.ProcessLayer.Shared;
    using UX.LanviTix.ProcessLayer.Shared.Extensions;
    using UX.LanviTix.ProcessLayer.Shared.Utilities;

    using Enums = UX.LanviTix.ProcessLayer.Shared.Enums;

    /// <summary>
    /// This optimizer finds sharp corners (because of angle and motion distance) in the snapper path and reduces them
    /// </summary>
    public class SharpCornerOptimizer : IPathFilter, IPathSnapperStage
    {
        #region Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<SharpCornerOptimizer>();

        private readonly MessageHelper messageHelper1 = new MessageHelper(Resources.SharpCornerDistanceInvalid, Logger);

        private readonly MessageHelper messageHelper2 = new MessageHelper(Resources.SharpCornerSurfaceInvalid, Logger);

        private readonly double sqrtOfTwo = Math.Sqrt(2);

        private Enums.ToolDirection approachAxis;

        private const double tolerance = 0.001;

        #endregion

        /// <summary>
        /// Filters the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="snapperFocus">The snapper focus.</param>
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            // clear static instances
            this.messageHelper1.ResetInstances();
            this.messageHelper2.ResetInstances();

            double minAngle, maxOffset, maxDistance;
            bool findSharpCorner;
            try
            {
                minAngle = (double)path.GetPropertyValue(SnapperPropertyNames.MINANGLE);
                maxOffset = (double)path.GetPropertyValue(SnapperPropertyNames.MAXOFFSET);
                maxDistance = (double)path.GetPropertyValue(SnapperPropertyNames.MAXDISTANCE);
                findSharpCorner = path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.FINDSHARPCORNER, false);
                this.approachAxis = path.GetPropertyValueOrDefaultValue(
                    SnapperPropertyNames.APROACHAXIS,
                    Enums.ToolDirection.AZ);
            }
            catch (SystemException)
            {
                return;
            }

            if (!findSharpCorner)
            {
                return;
            }

            if (path != null)
            {
                this.FindAndOptimizeSharpCorners(path.FilteredSegments, minAngle, maxOffset, maxDistance);
            }

            var focusSegment = snapperFocus != null ? snapperFocus.FilteredFocusedSegment : null;
            if (focusSegment != null)
            {
                // The focused segment is handled separately only if it is not part of the path
                // already processed, so no segment is optimized twice.
                if (path == null || !path.FilteredSegments.Contains(focusSegment))
                {
                    var focusSegmentToBeOptimized = new List<ISnapperSegment> { focusSegment };
                    this.FindAndOptimizeSharpCorners(focusSegmentToBeOptimized, minAngle, maxOffset, maxDistance);
                }
            }

            // Messages collected for all corners are published once after both passes.
            this.messageHelper1.PublishOnConsole();
            this.messageHelper2.PublishOnConsole();
        }

        #region Properties

        /// <summary>
        /// Gets the minimum value of the property MaxDistance that is allowed.
        /// </summary>
        public static double DefaultMaxDistance
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// Gets the minimum value of the property MaxOffset that is allowed.
        /// </summary>
        public static double DefaultMaxOffset
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Gets the minimum value of the property MinAngle that is allowed.
        /// </summary>
        public static double DefaultMinAngle
        {
            get
            {
                return 100;
            }
        }

        /// <summary>
        /// Gets the minimum value of the property MaxDistance that is allowed.
        /// </summary>
        public static double MaxDistanceAllowedMinimum
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the minimum value of the property MaxOffset that is allowed.
        /// </summary>
        public static double MaxOffsetAllowedMinimum
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the maximum value of the property MinAngle that is allowed.
        /// </summary>
        public static double MinAngleAllowedMaximum
        {
            get
            {
                return 180;
            }
        }

        /// <summary>
        /// Gets the minimum value of the property MinAngle that is allowed.
        /// </summary>
        public static double MinAngleAllowedMinimum
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the value of the property MaxDistance.
        /// </summary>
        public double MaxDistance { get; private set; }

        #endregion

        #region find sharp corner indices

        /// <summary>
        /// Finds the indices of points that are marked as sharp corners by their attached motion data (angle).
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="minAngle">The minimum angle.</param>
        /// <returns>Collection of indices</returns>
        public IEnumerable<int> FindSharpCornerIndizes(IList<ISnapperSegment> segments, double minAngle)
        {
            var indizes = new List<int>();
            for (var sharpCornerIndex = GetNextSharpCornerIndex(segments, minAngle, -1);
                 sharpCornerIndex >= 0;
                 sharpCornerIndex = GetNextSharpCornerIndex(segments, minAngle, sharpCornerIndex))
            {
                indizes.Add(sharpCornerIndex);
            }

            return indizes;
        }

        /// <summary>
        /// Gets the intermediate angle.
        /// </summary>
        /// <param name="alpha">The alpha.</param>
        /// <param name="beta">The beta.</param>
        /// <returns><see cref="double"/></returns>
        public double GetIntermediateAngle(double alpha, double beta)
        {
            // Both angles are reduced into one turn, and of the plain mean and its opposite (mean
            // + 180) the one closer to the inputs is taken, so wrapping near +-180 does not
            // average to the wrong side. Example: 170 and -170 give mean 0, opposite 180; 180 is
            // closer and is returned as 180. The result lies in (-180, 180].
            alpha %= 360;
            beta %= 360;
            var avgAngle = (alpha + beta) / 2;
            var redundantAngle = (avgAngle + 180) % 360;
            var deltaToAvg = Math.Abs(avgAngle - alpha);
            var deltaToBeta = Math.Abs(avgAngle - beta);
            var deltaToAvgMin = deltaToAvg < deltaToBeta ? deltaToAvg : deltaToBeta;
            var deltaToRed = Math.Abs(redundantAngle - alpha);
            var deltaToBetaRed = Math.Abs(redundantAngle - beta);
            var deltaToRedMin = deltaToRed < deltaToBetaRed ? deltaToRed : deltaToBetaRed;
            var resultAngle = deltaToAvgMin < deltaToRedMin ? avgAngle : redundantAngle;
            // Keeps the result in (-180, 180] so later WPR setters get a consistent range.
            if (resultAngle > 180)
            {
                resultAngle -= 360;
            }

            return resultAngle;
        }

        /// <summary>
        /// Determines whether [is inner corner] [the specified path the corner is in].
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="pointIndex">Index of the point.</param>
        /// <returns><c>true</c> if [is inner corner] [the specified path the corner is in]; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentException">
        /// </exception>
        public bool IsInnerCorner(IList<ISnapperSegment> segments, int pointIndex)
        {
            var frameX = segments.GetPositionAtIndexFromStart(pointIndex);
            var x = frameX.Position;
			var trafoTanNextInRefX =
                frameX.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentToNextPropertyName, new Vector3(double.NaN, double.NaN, double.NaN));
            var frameXBefore = frameX;

            // if tangential distance is marked as small, we need another point for 
            // calculation meaningful normals
            if (frameX.GetPropertyValueOrDefault(SnapperPropertyNames.DistanceToPreviousPropertyName) < tolerance)
            {
                frameXBefore = segments.GetPositionAtIndexFromStart(pointIndex - 1);
            }

            Vector3 trafoTanBeforeInRefX =
                frameX.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TangentFromPreviousPropertyName, new Vector3(double.NaN, double.NaN, double.NaN));

            // working with tangent to before seems reasonable because previous and current position had been evaluated before
            var trafoTanBeforeInRefXBefore = trafoTanNextInRefX + -1 * trafoTanBeforeInRefX;
            trafoTanBeforeInRefXBefore.Normalize();

            // normalized push direction in reference coordinates
            var pushDirection = ToolPushDirection(this.approachAxis);

            // Rotating the unit push vector by each frame's WPR gives the push direction in
            // reference coordinates; the two frames' results are then averaged.
            var posBeforePushData = Matrix.Identity;
            posBeforePushData.SetWPR(x.GetWPR());
            posBeforePushData.TranslateRelative(pushDirection);
            var frameXPushDataInRefX = posBeforePushData.GetP();
            frameXPushDataInRefX.Normalize();

            var posBefore = Matrix.Identity;
            x = frameXBefore.Position;
            posBefore.SetWPR(x.GetWPR());
            posBefore.TranslateRelative(pushDirection);
            var frameXPushDataInRefXBefore = posBefore.GetP();

            pushDirection = frameXPushDataInRefX + frameXPushDataInRefXBefore;
            pushDirection.Normalize();

            bool innerCorner;
            // The averaged tangent and push direction are unit vectors, so their difference has
            // length sqrt(2) exactly when they are perpendicular. Above sqrt(2) plus tolerance the
            // angle is over 90 degrees and the corner counts as inner; below sqrt(2) minus
            // tolerance it counts as outer.
            if ((trafoTanBeforeInRefXBefore - pushDirection).Length > this.sqrtOfTwo + tolerance)
            {
                innerCorner = true;
            }
            else if ((trafoTanBeforeInRefXBefore - pushDirection).Length < this.sqrtOfTwo - tolerance)
            {
                innerCorner = false;
            }
            else
            {
                // surface Normals needed
                var surfNormL1 =
                    frameX.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalLPropertyName);
                var surfNormR1 =
                    frameX.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalRPropertyName);
                var surfNormL2 =
                    frameXBefore.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalLPropertyName);
                var surfNormR2 =
                    frameXBefore.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalRPropertyName);

                // Any NaN or near-zero normal makes the blended direction meaningless; the
                // ArgumentException is caught in OptimizeCorner and reported as an invalid surface
                // for this point.
                if (!this.IsValidSurfaceNormal(surfNormL1) || !this.IsValidSurfaceNormal(surfNormR1) || !this.IsValidSurfaceNormal(surfNormL2) || !this.IsValidSurfaceNormal(surfNormR2))
                {
                    throw new ArgumentException();
                }

                var projectedPushDirection = surfNormR1 + surfNormL1 + surfNormR2 + surfNormL2;
                projectedPushDirection.Normalize();
                projectedPushDirection *= -1;

                innerCorner = (trafoTanBeforeInRefXBefore - projectedPushDirection).Length > this.sqrtOfTwo;
            }

            return innerCorner;
        }

        /// <summary>
        /// Optimizes the inner corner.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="pointIndex">Index of the point.</param>
        /// <param name="maxOffset">The maximum offset.</param>
        /// <param name="maxDistance">The maximum distance.</param>
        /// <returns><see cref="int"/></returns>
        public int OptimizeInnerCorner(IList<ISnapperSegment> segments, int pointIndex, double maxOffset, double maxDistance)
        {
            // frameFrX; positions needed for finding new corner position
            // especially frameXBefore is needed for generating segment list later on
            int total;

            ISnapperPosition frameXBefore, frameX;

            // The out arguments are swapped relative to GetPointsXAndXBefore's parameter names:
            // here frameXBefore receives the position at pointIndex and frameX the one before it.
            total = this.GetPointsXAndXBefore(segments, ref pointIndex, out frameXBefore, out frameX);

            // Points two and three behind feed the linear or circular extrapolation used for the
            // new backward point.
            ISnapperPosition frameXBeforeBefore = segments.GetPositionAtIndexFromStart(pointIndex - 2);

            var corner1Type =
                frameX.GetPropertyValueOrDefaultValue<Enums.DetectedSegmentType>(
                    SnapperPropertyNames.DETECTED_SEGMENT_TYPE);

            ISnapperPosition frameFrX;
            if (corner1Type == Enums.DetectedSegmentType.CIRC)
            {
                var frameXPos3 = segments.GetPositionAtIndexFromStart(pointIndex - 3);
                frameFrX = AddPositionHelper.GetNewPositionOnCircle(frameX, frameXBeforeBefore, frameXPos3, maxDistance);
            }
            else
            {
                frameFrX = AddPositionHelper.GetNewPositionOnLinear(frameX, frameXBeforeBefore, maxDistance);
            }

            // forward tangent at current norm. Current is not set yet (that happens in OptimizeCorner)
            ISnapperPosition frameNextInRefX = segments.GetPositionAtIndexFromStart(pointIndex + 1);
            var cornerNextType =
                frameNextInRefX.GetPropertyValueOrDefaultValue(
                    SnapperPropertyNames.DETECTED_SEGMENT_TYPE,
                    Enums.DetectedSegmentType.UNDEF);

            ISnapperPosition frameNiX;
            if (cornerNextType == Enums.DetectedSegmentType.CIRC)
            {
                var frameXPos2 = segments.GetPositionAtIndexFromStart(pointIndex + 2);
                frameNiX = AddPositionHelper.GetNewPositionOnCircle(frameXBefore, frameNextInRefX, frameXPos2, maxDistance);
            }
            else
            {
                frameNiX = AddPositionHelper.GetNewPositionOnLinear(frameXBefore, frameNextInRefX, maxDistance);
            }

            // cornerType2
            frameFrX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, corner1Type);

            // overwrite type with undef in order to clone and interpolate existing
            frameX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            // cornerType2
            frameXBefore.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            // cornerType4
            frameNiX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            var trafoTanToNextInFrX1 =
                -1 * frameX.GetPropertyValueOrDefault(SnapperPropertyNames.TangentFromPreviousPropertyName);

            var trafoTanFromPrevInFrX2 = frameXBefore.GetPropertyValueOrDefault(SnapperPropertyNames.TangentToNextPropertyName);

            // The new corner orientation is the per-axis WPR blend of the two inserted points.
            Vector3 frameXFrX = this.GetRotations(frameNiX.Position, frameFrX.Position, out _, out _);

            // calculate new frame X
            var rotationAxisX = Vector3.Cross(trafoTanToNextInFrX1, trafoTanFromPrevInFrX2);
            var rotationAxisY = Vector3.Cross(trafoTanToNextInFrX1, rotationAxisX);
            rotationAxisY.Normalize();
            var rotationAxisZ = Vector3.Cross(trafoTanFromPrevInFrX2, rotationAxisX);
            rotationAxisZ.Normalize();

            var posFX = Matrix.Identity;
            posFX.SetP(frameX.Position.GetP());
            posFX.SetWPR(frameXFrX);
            // Offset direction combines both in-plane perpendiculars of the two tangents, shifting
            // the corner point by maxOffset into the corner.
            var offsetDirection = rotationAxisY * -1 + rotationAxisZ;
            offsetDirection.Normalize();
            posFX.TranslateAbs(offsetDirection * maxOffset);

            // set frame X
            frameX.Position = posFX;
            SetAveragedSurfaceNormalsInCornerPos1(frameX, frameXBefore);

            // delete frame X BEFORE because FRAME X-1 is used for frame X
            var posCorrection = this.RemovePosition(segments, frameXBefore);

            var returnValue = total + posCorrection;

            pointIndex += posCorrection;
            // The forward point is inserted first at pointIndex + 1 so that inserting the backward
            // point at pointIndex does not shift the forward target.
            returnValue += this.AddPositions(segments, pointIndex + 1, frameNiX)
                         + this.AddPositions(segments, pointIndex, frameFrX);

            return returnValue;
        }

        /// <summary>
        /// Optimizes the outer corner.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="pointIndex">Index of the point.</param>
        /// <param name="maxOffset">The maximum offset.</param>
        /// <param name="maxDistance">The maximum distance.</param>
        /// <returns><see cref="int"/></returns>
        public int OptimizeOuterCorner(IList<ISnapperSegment> segments, int pointIndex, double maxOffset, double maxDistance)
        {
            // frameX is needed for finding new corner position
            // especially frameXBefore is needed for generating segment list later on
            int total;
            ISnapperPosition frameXBefore, frameX;

            total = this.GetPointsXAndXBefore(segments, ref pointIndex, out frameXBefore, out frameX);

            var frameXBeforeBefore = segments.GetPositionAtIndexFromStart(pointIndex - 2);

            var corner1Type =
                frameX.GetPropertyValueOrDefaultValue<Enums.DetectedSegmentType>(
                    SnapperPropertyNames.DETECTED_SEGMENT_TYPE);

            ISnapperPosition frameFrX, frameFrXX;
            if (corner1Type == Enums.DetectedSegmentType.CIRC)
            {
                var frameXPos3 = segments.GetPositionAtIndexFromStart(pointIndex - 3);
                // For an outer corner two points are built on each side, at half and at full
                // maxDistance, giving a smoother rounding than the single pair used for inner
                // corners.
                frameFrX = AddPositionHelper.GetNewPositionOnCircle(frameX, frameXBeforeBefore, frameXPos3, maxDistance / 2);
                frameFrXX = AddPositionHelper.GetNewPositionOnCircle(frameX, frameXBeforeBefore, frameXPos3, maxDistance);
            }
            else
            {
                frameFrX = AddPositionHelper.GetNewPositionOnLinear(frameX, frameXBeforeBefore, maxDistance / 2);
                frameFrXX = AddPositionHelper.GetNewPositionOnLinear(frameX, frameXBeforeBefore, maxDistance);
            }

            // forward tangent at current norm. Current is not set yet (that happens in OptimizeCorner)
            var frameNextInRefX = segments.GetPositionAtIndexFromStart(pointIndex + 1);
            var cornerNextType =
                frameNextInRefX.GetPropertyValueOrDefaultValue(
                    SnapperPropertyNames.DETECTED_SEGMENT_TYPE,
                    Enums.DetectedSegmentType.UNDEF);

            ISnapperPosition frameNiX, frameNiXX;
            if (cornerNextType == Enums.DetectedSegmentType.CIRC)
            {
                var frameXPos2 = segments.GetPositionAtIndexFromStart(pointIndex + 2);
                frameNiX = AddPositionHelper.GetNewPositionOnCircle(frameXBefore, frameNextInRefX, frameXPos2, maxDistance / 2);
                frameNiXX = AddPositionHelper.GetNewPositionOnCircle(frameXBefore, frameNextInRefX, frameXPos2, maxDistance);
            }
            else
            {
                frameNiX = AddPositionHelper.GetNewPositionOnLinear(frameXBefore, frameNextInRefX, maxDistance / 2);
                frameNiXX = AddPositionHelper.GetNewPositionOnLinear(frameXBefore, frameNextInRefX, maxDistance);
            }

            // cornerType2
            frameFrXX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, corner1Type);

            // cornerType1, overwrite type with undef in order to clone and interpolate existing
            frameFrX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            // cornerType2
            frameX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            // cornerType1
            frameXBefore.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            // cornerType3
            frameNiX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            // cornerType4
            frameNiXX.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, Enums.DetectedSegmentType.UNDEF);

            var trafoTanToNextInFrX1 =
                -1 * frameX.GetPropertyValueOrDefault(SnapperPropertyNames.TangentFromPreviousPropertyName);
            var nullRotFrNiX = frameNiXX.Position;
            var trafoTanFromPrevInFrX2 = frameXBefore.GetPropertyValueOrDefault(SnapperPropertyNames.TangentToNextPropertyName);
            var nullRotFrFrX = frameFrXX.Position;

            Vector3 trafoWPRInb;
            Vector3 trafoWPRInf;
            var rotFX2N = this.GetRotations(nullRotFrNiX, nullRotFrFrX, out trafoWPRInb, out trafoWPRInf);
            // Orientations are blended stepwise: the outer points keep their own WPR, the middle
            // ones get the average of neighbour and corner, and the corner gets the average of
            // both outer points.
            var rotXFrXX = this.GetIntermediateRotation(trafoWPRInb, rotFX2N);
            var rotNFrniX = this.GetIntermediateRotation(rotFX2N, trafoWPRInf);

            // calculate new frame NEXT
            var rotationAxisNextX = Vector3.Cross(trafoTanToNextInFrX1, trafoTanFromPrevInFrX2);
            var rotationAxisNextY = Vector3.Cross(trafoTanToNextInFrX1, rotationAxisNextX);
            rotationAxisNextY.Normalize();
            var rotationAxisNextZ = Vector3.Cross(trafoTanFromPrevInFrX2, rotationAxisNextX);
            rotationAxisNextZ.Normalize();

            var posFN = Matrix.Identity;
            posFN.SetP(frameFrX.Position.GetP());
            posFN.SetWPR(rotXFrXX);
            posFN.TranslateAbs(rotationAxisNextY * maxOffset);

            // set frame NEXT
            frameFrX.Position = posFN;

            // calculate current
            var trafoFrXnewFrX = Matrix.Identity;
            trafoFrXnewFrX.SetP(frameX.Position.GetP());
            trafoFrXnewFrX.SetWPR(rotFX2N);

            // set new current
            frameX.Position = trafoFrXnewFrX;
            SetAveragedSurfaceNormalsInCornerPos1(frameX, frameXBefore);

            // calculate new frame X
            var trafoFrNiXnew = Matrix.Identity;
            trafoFrNiXnew.SetP(frameNiX.Position.GetP());
            trafoFrNiXnew.SetWPR(rotNFrniX);
            trafoFrNiXnew.TranslateAbs(rotationAxisNextZ * -maxOffset);

            // set frame X
            frameNiX.Position = trafoFrNiXnew;

            // delete frame X BEFORE because FRAME X-1 is used for frame X
            var posCorrection = this.RemovePosition(segments, frameXBefore);

            var returnValue = total + posCorrection;

            pointIndex += posCorrection;
            // Insert order keeps the sequence: at pointIndex + 1 the far point then the near
            // point, at pointIndex the near then the far, each insert pushing the previous one
            // right.
            returnValue += this.AddPositions(segments, pointIndex + 1, frameNiXX)
                         + this.AddPositions(segments, pointIndex + 1, frameNiX)
                         + this.AddPositions(segments, pointIndex, frameFrX)
                         + this.AddPositions(segments, pointIndex, frameFrXX);

            return returnValue;
        }

        /// <summary>
        /// Finds and optimizes sharp corners for given path.
        /// </summary>
        /// <param name="segments">The segments to optimize.</param>
        /// <param name="minAngle">The minimum angle that is detected as a sharp corner.</param>
        /// <param name="maxOffset">The maximum offset to the path to smooth an corner.</param>
        /// <param name="maxDistance">The maximum distance in both directions to smoothen an corner.</param>
        private void FindAndOptimizeSharpCorners(IList<ISnapperSegment> segments, double minAngle, double maxOffset, double maxDistance)
        {
            var countCorrection = 0;
            for (var sharpCornerIndex = this.GetNextSharpCornerIndex(segments, minAngle, -1);
                 sharpCornerIndex >= 0;
                 sharpCornerIndex = this.GetNextSharpCornerIndex(segments, minAngle, sharpCornerIndex + countCorrection))
            {
                // The corner index comes from scanning the current, already edited list; the
                // insert/remove balance of this corner only moves the start of the next scan past
                // the reshaped corner. Example: if the corner removed 3 points before it and added
                // 4, the next scan starts one position further.
                var countCorrectionCorner = this.OptimizeCorner(segments, sharpCornerIndex, maxOffset, maxDistance);

                countCorrection = countCorrectionCorner;
            }
        }

        /// <summary>
        /// Gets a sharp corner index from a collection of segments.
        /// </summary>
        /// <param name="segments">The collection of segments.</param>
        /// <param name="minAngle">The minimal angle for a corner to be a sharp corner.</param>
        /// <param name="lastSharpCornerIndex">Last index of the sharp corner.</param>
        /// <returns>The index of the next sharp corner.</returns>
        public int GetNextSharpCornerIndex(IList<ISnapperSegment> segments, double minAngle, int lastSharpCornerIndex)
        {
            if (segments == null)
            {
                return -1;
            }

            // find next downward peak
            var index = 0;
            foreach (var segment in segments)
            {
                var conunt = segment.Positions.Count;

                // if last sharp corner index is in another segment
                if (index + conunt < lastSharpCornerIndex)
                {
                    index += conunt;
                    continue;
                }

                foreach (var position in segment.Positions)
                {
                    if (index <= lastSharpCornerIndex)
                    {
                        index++;
                        continue;
                    }

                    // check for special case that angle is not naN. could be one for first and last points
                    var angle = position.GetPropertyValueOrDefaultValue(SnapperPropertyNames.AnglePropertyName, double.NaN);
                    if (!double.IsNaN(angle) && angle < minAngle)
                    {
                        // sharp corner
                        return index;
                    }

                    index++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Sets average surface normals for the given corner.
        /// </summary>
        /// <param name="cornerPos1">The first corner position.</param>
        /// <param name="cornerPos2">The second corner position.</param>
        private static void SetAveragedSurfaceNormalsInCornerPos1(ISnapperPropertyContainer cornerPos1, ISnapperPropertyContainer cornerPos2)
        {
            var surfNormL1 = cornerPos1.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalLPropertyName);
            var surfNormL2 = cornerPos2.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalLPropertyName);
            Vector3 surfNormInRefXL = surfNormL1 + surfNormL2;
            surfNormInRefXL.Normalize();

            cornerPos1.SetPropertyValue(SnapperPropertyNames.SurfaceNormalLPropertyName, surfNormInRefXL);

            var surfNormR1 = cornerPos1.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalRPropertyName);
            var surfNormR2 = cornerPos2.GetPropertyValueOrDefault(SnapperPropertyNames.SurfaceNormalRPropertyName);
            Vector3 surfNormInRefXR = surfNormR1 + surfNormR2;
            surfNormInRefXR.Normalize();

            cornerPos1.SetPropertyValue(SnapperPropertyNames.SurfaceNormalRPropertyName, surfNormInRefXR);
        }

        /// <summary>
        /// The tool push directions as vector in reference coordinates
        /// at touch or blending.
        /// </summary>
        /// <param name="approachAxis">The approach axis ("tool push direction").</param>
        /// <returns>
        /// push direction as <see cref="Vector3"/>.
        /// </returns>
        /// <exception cref="System.NotSupportedException">
        /// if an unexpected <see cref="Enums.ToolDirection"/> appears.
        /// </exception>
        private static Vector3 ToolPushDirection(Enums.ToolDirection approachAxis)
        {
            var trafoTanAtNormInRefX = new Vector3(0, 0, 0);
            switch (approachAxis)
            {
                case Enums.ToolDirection.NX:
                    trafoTanAtNormInRefX.X = -1;
                    break;
                case Enums.ToolDirection.AX:
                    trafoTanAtNormInRefX.X = 1;
                    break;
                case Enums.ToolDirection.NY:
                    trafoTanAtNormInRefX.Y = -1;
                    break;
                case Enums.ToolDirection.AY:
                    trafoTanAtNormInRefX.Y = 1;
                    break;
                case Enums.ToolDirection.NZ:
                    trafoTanAtNormInRefX.Z = -1;
                    break;
                case Enums.ToolDirection.AZ:
                    trafoTanAtNormInRefX.Z = 1;
                    break;
                default:
                    throw new NotSupportedException(approachAxis + " was not expected in enum " + typeof(Enums.ToolDirection).Name);
            }

            return trafoTanAtNormInRefX;
        }

        /// <summary>
        /// Adds the given position to the given segment collection at the given index.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="index">The global index in the path.</param>
        /// <param name="position">The position to insert.</param>
        /// <returns>1 if the position has been added, 0 otherwise.</returns>
        private int AddPositions(IEnumerable<ISnapperSegment> segments, int index, ISnapperPosition position)
        {
            // Index is global across segments; it is reduced by each segment's count until it
            // falls inside one. An index exactly one past the end appends to the last segment;
            // anything further adds nothing and returns 0.
            if (index < 0)
            {
                // we are still before the position index
                return 0;
            }

            foreach (var segment in segments)
            {
                var count = segment.Positions.Count;

                // are we lying inside the position collection of the current segment?
                if (count > index)
                {
                    segment.Positions.Insert(index, position);
                    return 1;
                }

                // subtract the number of positions within this segment and load the next segment
                index -= count;
            }

            // special case: index is lying exact behind the last position
            if (index == 0)
            {
                segments.Last().Positions.Add(position);
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Clones the position at the specified index.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="startIndex">The index.</param>
        private void ClonePositions(IList<ISnapperSegment> segments, int startIndex)
        {
            var position = segments.GetPositionAtIndexFromStart(startIndex);

            var clone = ((ICloneable<ISnapperPosition>)position).Clone();
            var correspondingSegment = this.GetSegmentForPosition(segments, position);
            var index = correspondingSegment.Positions.IndexOf(position);
            correspondingSegment.Positions.Insert(index + 1, clone);
        }

        /// <summary>
        /// Gets the intermediate rotation of the the given angles.
        /// </summary>
        /// <param name="wpr1">The WPR1.</param>
        /// <param name="wpr2">The WPR2.</param>
        /// <returns>Vector3.</returns>
        private Vector3 GetIntermediateRotation(Vector3 wpr1, Vector3 wpr2)
        {
            var interAngleX = this.GetIntermediateAngle(wpr1.X, wpr2.X);
            var interAngleY = this.GetIntermediateAngle(wpr1.Y, wpr2.Y);
            var interAngleZ = this.GetIntermediateAngle(wpr1.Z, wpr2.Z);
            return new Vector3(interAngleX, interAngleY, interAngleZ);
        }

        /// <summary>
        /// Gets the points x and x before.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="pointIndex">The point index of point x.</param>
        /// <param name="frameX">The frame x.</param>
        /// <param name="frameXBefore">The frame x before.</param>
        /// <returns>System.Int32.</returns>
        private int GetPointsXAndXBefore(IList<ISnapperSegment> segments, ref int pointIndex, out ISnapperPosition frameX, out ISnapperPosition frameXBefore)
        {
            var total = 0;

            frameX = segments.GetPositionAtIndexFromStart(pointIndex);
            var frameXPos = frameX.Position;
            var frameXPosIndex = frameXPos.GetP();
            // The out parameters are declared as frameX, frameXBefore but callers pass
            // (frameXBefore, frameX), so inside the callers the names are swapped relative to this
            // method.
            frameXBefore = segments.GetPositionAtIndexFromStart(pointIndex - 1);
            // If the point before the corner lies apart from it, the corner point is cloned so
            // that two coincident positions form the corner; the clone becomes the new frame X and
            // the original becomes frame X before. total counts the one inserted position.
            if (Math.Abs((frameXBefore.Position.GetP() - frameXPosIndex).Length) > tolerance)
            {
				// The following lines add a position before introducing a sharp corner.
                this.ClonePositions(segments, pointIndex);
                // Normals are re-interpolated around the clone and its neighbours so the inserted
                // duplicate does not keep a stale normal.
                this.InterpolateNormals(segments, pointIndex + 1);
                total++;
                pointIndex = pointIndex + 1;
                frameXBefore = frameX;
                this.InterpolateNormals(segments, pointIndex - 2);
                frameX = segments.GetPositionAtIndexFromStart(pointIndex);
                this.InterpolateNormals(segments, pointIndex - 1);
            }

            return total;
        }

        /// <summary>
        /// Gets the rotations of the given transformations.
        /// </summary>
        /// <param name="trafoInRefX">The transformation in reference coordinates.</param>
        /// <param name="trafoInRefXBefore">The transformation in reference coordinates before.</param>
        /// <param name="wpr0">The wpr transformation of the before transformation.</param>
        /// <param name="wpr100">The wpr transformation.</param>
        /// <returns>Vector3.</returns>
        private Vector3 GetRotations(Matrix trafoInRefX, Matrix trafoInRefXBefore, out Vector3 wpr0, out Vector3 wpr100)
        {
            wpr100 = trafoInRefX.GetWPR();
            wpr0 = trafoInRefXBefore.GetWPR();

            return this.GetIntermediateRotation(wpr100, wpr0);
        }

        /// <summary>
        /// Gets the <see cref="ISnapperSegment"/> for the given position.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="position">The position.</param>
        /// <returns>a <see cref="ISnapperSegment"/> or NULL if not found.</returns>
        private ISnapperSegment GetSegmentForPosition(IList<ISnapperSegment> segments, ISnapperPosition position)
        {
            foreach (var segment in segments)
            {
                if (segment.Positions.Contains(position))
                {
                    return segment;
                }
            }

            return null;
        }

        /// <summary>
        /// Interpolates the normals of the given position and its adjacent neighbor positions.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="startIndex">The index.</param>
        private void InterpolateNormals(IList<ISnapperSegment> segments, int startIndex)
        {
            // check for first and last point
            if (startIndex <= 0 || startIndex >= this.PositionsCount(segments) - 1)
            {
                return;
            }

            ISnapperPosition positionToInterpolate = segments.GetPositionAtIndexFromStart(startIndex - 1);
            ISnapperPosition interpolatePosition = segments.GetPositionAtIndexFromStart(startIndex);
            ISnapperPosition nextInterpolatePosition = segments.GetPositionAtIndexFromStart(startIndex + 1);
            NormalInterpolation.InterpolateNormals(
                new List<ISnapperPosition> { positionToInterpolate, interpolatePosition, nextInterpolatePosition });
        }

        /// <summary>
        /// Determines whether the given surface normal is valid.
        /// </summary>
        /// <param name="surfaceNormal">The surface normal.</param>
        /// <returns><c>true</c> if the surface normal is valid, <c>false</c> otherwise.</returns>
        private bool IsValidSurfaceNormal(Vector3 surfaceNormal)
        {
            return !(double.IsNaN(surfaceNormal.X) || double.IsNaN(surfaceNormal.Y) || double.IsNaN(surfaceNormal.Z) || surfaceNormal.Length < tolerance);
        }

        /// <summary>
        /// Returns the change in position count up to this corner's last new point (removals before
        /// the corner negative, inserts and clones positive), so the caller can start the next
        /// corner search past this one.
        /// </summary>
        private int OptimizeCorner(IList<ISnapperSegment> segments, int pointIndex, double maxOffset, double maxDistance)
        {
            int total = 0;

            // smooth corner only if distance property is set bigger than zero
            this.MaxDistance = maxDistance;
            // Only a negative distance is rejected; the point is reported with a 1-based label as
            // in the console message.
            if (this.MaxDistance < MaxDistanceAllowedMinimum)
            {
                this.messageHelper1.AddInstance("P" + (pointIndex + 1));
                return total;
            }

            bool isInnerCorner;
            try
            {
                isInnerCorner = this.IsInnerCorner(segments, pointIndex);
            }
            catch (ArgumentException)
            {
                this.messageHelper2.AddInstance("P" + (pointIndex + 1));
                return total;
            }

            // check distance if new positions are overlapping old positions
            var positionsToBeRemovedForward = PositionsToBeRemovedForward(segments, pointIndex, maxDistance);

            // check distance if new positions are overlapping old positions
            var positionsToBeRemovedBackward = PositionsToBeRemovedBackward(segments, pointIndex, maxDistance);

            // remove all positions that are in the near of the current position and might cause harm
            segments.ForEach(
                segment =>
                    {
                        // Positions are removed by reference from every segment, so a position
                        // near a segment boundary is removed wherever it sits.
                        positionsToBeRemovedForward.ForEach(position => segment.Positions.Remove(position));
                        positionsToBeRemovedBackward.ForEach(position => segment.Positions.Remove(position));
                    });

            // correction for deleted positions before
            pointIndex -= positionsToBeRemovedBackward.Count;
            total -= positionsToBeRemovedBackward.Count;

            total += isInnerCorner
                        ? this.OptimizeInnerCorner(segments, pointIndex, maxOffset, this.MaxDistance)
                        : this.OptimizeOuterCorner(segments, pointIndex, maxOffset, this.MaxDistance);

            return total;
        }

        /// <summary>
        /// Counts all the positions in the given segments.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <returns>The number of positions in the given segment collection.</returns>
        private int PositionsCount(IList<ISnapperSegment> segments)
        {
            var n = 0;
            foreach (var segment in segments)
            {
                n += segment.Positions.Count;
            }

            return n;
        }

        /// <summary>
        /// The positions to be removed.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="pointIndex">Index of the point.</param>
        /// <param name="maxDistance">The maximum distance.</param>
        /// <returns>List of <see cref="ISnapperPosition"/>.</returns>
        private static List<ISnapperPosition> PositionsToBeRemovedBackward(IList<ISnapperSegment> segments, int pointIndex, double maxDistance)
        {
            var positions = new List<ISnapperPosition>();
            var distance = maxDistance;

            var tmpIndex = pointIndex;

            var pos = segments.GetPositionAtIndexFromStart(tmpIndex);
            var stepLength = pos.GetPropertyValueOrDefault(SnapperPropertyNames.DistanceToPreviousPropertyName);

            // if tangential distance is marked as small, we need another point
            // for calculating meaningful normals
            if (stepLength < tolerance)
            {
                tmpIndex--;
                pos = segments.GetPositionAtIndexFromStart(tmpIndex);
                stepLength = pos.GetPropertyValueOrDefault(SnapperPropertyNames.DistanceToPreviousPropertyName);
            }

            // Walks backward along the stored step lengths until maxDistance is used up,
            // collecting positions inside that reach. The walk stops at the path start and never
            // collects index 0.
            while (distance > stepLength)
            {
                distance -= stepLength;
                tmpIndex--;
                pos = segments.GetPositionAtIndexFromStart(tmpIndex);

                if (pos == null || tmpIndex == 0)
                {
                    break;
                }

                positions.Add(pos);
                stepLength = pos.GetPropertyValueOrDefault(SnapperPropertyNames.DistanceToPreviousPropertyName);
            }

            return positions;
        }

        /// <summary>
        /// The positions to be removed.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="pointIndex">Index of the point.</param>
        /// <param name="maxDistance">The maximum distance.</param>
        /// <returns>List of <see cref="ISnapperPosition"/>.</returns>
        private static List<ISnapperPosition> PositionsToBeRemovedForward(IList<ISnapperSegment> segments, int pointIndex, double maxDistance)
        {
            // maxIndex ends as total positions minus one, so the last position is never collected
            // for removal.
            var maxIndex = -1;
            segments.ForEach(segment => maxIndex += segment.Positions.Count);

            // dealing with maximum, so it will be removed in OptimizeCorner
            var positions = new List<ISnapperPosition>();
            var distance = maxDistance;

            var tmpIndex = pointIndex;

            var pos = segments.GetPositionAtIndexFromStart(tmpIndex);
            var stepLength = pos.GetPropertyValueOrDefault(SnapperPropertyNames.DistanceToNextPropertyName);
            // Mirrors the backward walk using distance to the next point. Example: maxDistance 20
            // with steps of 8 collects the two following points before the remainder of 4 is under
            // the next step.
            while (distance > stepLength)
            {
                distance -= stepLength;
                tmpIndex++;
                pos = segments.GetPositionAtIndexFromStart(tmpIndex);

                if (pos == null || tmpIndex == maxIndex)
                {
                    break;
                }

                positions.Add(pos);
                stepLength = pos.GetPropertyValueOrDefault(SnapperPropertyNames.DistanceToNextPropertyName);
            }

            return positions;
        }

        /// <summary>
        /// Removes the given position from the segment collection.
        /// </summary>
        /// <param name="segments">The segments.</param>
        /// <param name="position">The position.</param>
        /// <returns>-1 if the position has been removed, otherwise 0.</returns>
        private int RemovePosition(IList<ISnapperSegment> segments, ISnapperPosition position)
        {
            foreach (var segment in segments)
            {
                if (segment.Positions.Contains(position))
                {
                    segment.Positions.Remove(position);
                    return -1;
                }
            }

            return 0;
        }

        #endregion
    }
}
