/*
 * Geometry helpers for positions given as Vector3 values and Matrix frames: fitting a circle
 * through three points, measuring arc angles, projecting onto lines and planes, rotating about an
 * axis, and weighting points along a line or arc. CalcCircleCenter feeds
 * CalculateCircleParameters, DistPosOnCirc and GenerateArcSegment. The circle tangents feed the
 * arc-membership test used by the arc variant of CalculateDistancesWeighted, and line projection
 * feeds the line variant. Angles from CalculateArcAngle and DistPosOnCirc, and the angle taken by
 * RotateMatrix, are in degrees, while CalculateRotationMatrix takes radians. No state is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    public static class MathUtils
    {
        /// <summary>
        /// Minimum distance between two points
        /// </summary>

        public static double MinDistBetweenPoints => 0.000001;

        #region Public Functions

        /// <summary>
        /// Clamping before Math.Acos turns rounding drift such as 1.0000000002 from a dot product
        /// of unit vectors into 0 instead of NaN. A NaN input fails both tests and still yields
        /// NaN.
        /// </summary>
        public static double AcosLim(double angle)
        {
            var acosAngle = angle;
            if (acosAngle < -1)
            {
                acosAngle = -1;
            }

            if (acosAngle > 1)
            {
                acosAngle = 1;
            }
            return Math.Acos(acosAngle);
        }

        /// <summary>
        /// CalcCircleCenter: computes the center of a circle through 3 points
        /// </summary>
        /// <param name="point1">Point 1</param>
        /// <param name="point2">Point 2</param>
        /// <param name="point3">Point 3</param>
        /// <param name="center">Center</param>
        public static bool CalcCircleCenter(Vector3 point1, Vector3 point2, Vector3 point3, out Vector3 center)
        {
            // Limit on 1 - alpha², the squared sine of the angle between the two chords; at or
            // below it the points count as collinear.
            const double threshold = 1e-15;
            // Setting NaN first makes every false return leave the center as NaN, which
            // CalculateCircleParameters copies into its result.
            center = new Vector3(double.NaN, double.NaN, double.NaN);
            var v12 = Vector3.Subtract(point1, point2);
            var v32 = Vector3.Subtract(point3, point2);
            var length12 = v12.Length;
            var length32 = v32.Length;
            var v13 = Vector3.Subtract(point1, point3);
            if (length12 <= MinDistBetweenPoints || length32 <= MinDistBetweenPoints || v13.Length <= MinDistBetweenPoints)
            {
                return false;
            }
            // Center relative to point2 as a combination of both chords: [(1 - d/|v12|²)·v12 + (1
            // - d/|v32|²)·v32] / (2(1 - alpha²)) with d = v12·v32. Example: points (1,0,0),
            // (0,1,0) and (-1,0,0) give v12 (1,-1,0), v32 (-1,-1,0) and d = 0, so the sum is
            // (0,-2,0) over 2, and the center is (0,0,0).
            var vC1 = (1 - Vector3.Dot(v12, v32) / Math.Pow(length12, 2.0)) * v12;
            var vC2 = (1 - Vector3.Dot(v12, v32) / Math.Pow(length32, 2.0)) * v32;
            var vAdd = vC1 + vC2;
            var alpha = Vector3.Dot(v12, v32) / (length12 * length32);
            var nenner = 1 - Math.Pow(alpha, 2.0);

            if (Math.Abs(nenner) <= threshold)
            {
                return false;
            }

            var vFactor = vAdd / (2 * nenner);
            center = point2 + vFactor;
            return true;
        }

        /// <summary>
        /// Calculates the arc angle in degrees from the start over the auxiliar to the end position.
        /// </summary>
        public static double CalculateArcAngle(Vector3 startPosition, Vector3 auxiliarPosition, Vector3 endPosition, Vector3 center)
        {
            var v1 = startPosition - center;
            var v2 = auxiliarPosition - center;
            var v3 = endPosition - center;
            v1.Normalize();
            v2.Normalize();
            v3.Normalize();
            if (Math.Abs(v1.Length) < double.Epsilon || Math.Abs(v2.Length) < double.Epsilon || Math.Abs(v3.Length) < double.Epsilon)
            {
                return double.NaN;
            }
            var v1v2 = Vector3.Cross(v1, v2);
            // Start and auxiliar on one line through the center, in the same or opposite
            // direction, leave the turning sense undefined.
            if (Math.Abs(v1v2.Length) < double.Epsilon)
            {
                return double.NaN;
            }
            var v1v3 = Vector3.Cross(v1, v3);

            var dot = v1 * v3;
            // The short arc acos(v1·v3) is used only when start→auxiliar turns the same way as
            // start→end (the cross products agree) and auxiliar is nearer to start than end is
            // (larger cosine); otherwise the long arc 2π - acos is used. Example with start at 0°:
            // auxiliar 45° and end 90° give 90°, while auxiliar -90° and end 90° give 270°.
            dot = v1v2 * v1v3 > 0 ? v1 * v2 > dot ? AcosLim(dot) : 2 * Math.PI - AcosLim(dot) : 2 * Math.PI - AcosLim(dot);

            var alpha = dot;

            alpha = (180 / Math.PI) * alpha;
            return alpha;
        }

        public static double CalculateCircAngleAndAxis(Vector3 startPosition, Vector3 auxiliarPosition, Vector3 endPosition, Vector3 center, out Vector3 circAxis)
        {
            var v1 = startPosition - center;
            var v3 = endPosition - center;
            v1.Normalize();
            v3.Normalize();

            var v1V3 = Vector3.Cross(v1, v3);
            v1V3.Normalize();

            // The axis is the normal of the start/auxiliar/end plane taken from the chords out of
            // start, so its sign follows the start→auxiliar→end turning sense that
            // GenerateArcSegment rotates about.
            var a1 = auxiliarPosition - startPosition;
            var a2 = endPosition - startPosition;
            a1.Normalize();
            a2.Normalize();
            circAxis = Vector3.Cross(a1, a2);
            circAxis.Normalize();
            return CalculateArcAngle(startPosition, auxiliarPosition, endPosition, center);
        }

        public static bool CalculateCircleParameters(Vector3 point1, Vector3 point2, Vector3 point3, out CircleParameters circleParameters)
        {
            // On failure the result keeps its default values except Center, which holds NaN.
            circleParameters = default(CircleParameters);
            var canCalculate = CalcCircleCenter(point1, point2, point3, out Vector3 center);
            circleParameters.Center = center;
            if (!canCalculate)
            {
                return false;
            }
            var p1Relative = point1 - circleParameters.Center;
            var p2Relative = point2 - circleParameters.Center;
            var p3Relative = point3 - circleParameters.Center;
            circleParameters.Radius = p1Relative.Length;
            circleParameters.Angle12 = Vector3.AngleBetween(p1Relative, p2Relative);
            circleParameters.Angle23 = Vector3.AngleBetween(p2Relative, p3Relative);
            // AngleBetween yields radians, so radius times angle is the arc length.
            circleParameters.ArcLength12 = circleParameters.Radius * circleParameters.Angle12;
            circleParameters.ArcLength23 = circleParameters.Radius * circleParameters.Angle23;
            var planeVec = point3 - point1;
            // The plane normal is oriented by the side of chord point1→point3 on which point2
            // lies, and each tangent is this normal crossed with its radius, so all three share
            // one circulation sense. Moving point2 to the other side flips the normal and every
            // tangent.
            var normalVec = Vector3.Cross(p2Relative, planeVec);
            var t1 = Vector3.Cross(normalVec, p1Relative);
            var t2 = Vector3.Cross(normalVec, p2Relative);
            var t3 = Vector3.Cross(normalVec, p3Relative);
            t1.Normalize();
            t2.Normalize();
            t3.Normalize();
            circleParameters.Tangent1 = t1;
            circleParameters.Tangent2 = t2;
            circleParameters.Tangent3 = t3;
            return true;
        }

        public static void CalculateCirclePointsAngleAndDistance(CircleParameters circleParameters, Vector3 point1, Vector3 point2, out double angle, out double distance)
        {
            if (point1.EqualsThreshold(point2))
            {
                angle = 0;
                distance = 0;
                return;
            }
            var diff1 = point1 - circleParameters.Center;
            var diff2 = point2 - circleParameters.Center;
            angle = Vector3.AngleBetween(diff1, diff2);
            // Tangent1 × Tangent2 is the circle's orientation normal. Comparing it with diff1 ×
            // diff2 tells whether the short angle from AngleBetween runs in that sense.
            var paramTangent12 = Vector3.Cross(circleParameters.Tangent1, circleParameters.Tangent2);
            paramTangent12.Normalize();
            var diff12Cross = Vector3.Cross(diff1, diff2);
            diff12Cross.Normalize();
            var concTan = paramTangent12.EqualsThreshold(diff12Cross);
            // When the sweep from point1 to point2 turns against the circle's tangent direction,
            // the long arc is used; for example π/2 becomes 3π/2.
            angle = concTan ? angle : (2 * Math.PI) - angle;
            distance = angle * circleParameters.Radius;
        }

        public static IList<double> CalculateDistancesWeighted(Vector3 start, Vector3 end, IEnumerable<Vector3> points)
        {
            var retList = new List<double>();
            if (points == null)
            {
                return retList;
            }
            // The weight is 1 at start and falls linearly to 0 at end along the clamped
            // projection. Example: start (0,0,0), end (10,0,0) and point (3,5,0) project to
            // (3,0,0), giving 1 - 3/10 = 0.7. Points past the end get 0, and points before the
            // start get 1.
            var mainTangent = end - start;
            foreach (var point in points)
            {
                if (mainTangent.Length > double.Epsilon)
                {
                    var projection = ProjectPointOnLineSegment(start, end, point);
                    var dTmp = 1.0 - Vector3.Subtract(projection, start).Length / mainTangent.Length;
                    retList.Add(dTmp);
                }
                else
                {
                    retList.Add(0.5);
                }
            }
            return retList;
        }

        public static IList<double> CalculateDistancesWeighted(Vector3 start, Vector3 aux, Vector3 end, Vector3 startInterpolation, Vector3 endInterpolation, IEnumerable<Vector3> points, ClampPointTo clampPointTo)
        {
            var retList = new List<double>();
            if (points == null) return retList;
            // When no circle fits, the plane normal stays unset and false is passed to the segment
            // test, so every point gets a clamped weight unless start equals end.
            var canCaluclate = CalculateCircleParameters(start, aux, end, out CircleParameters parameters1);
            var auxiliarPlaneNormal = new Vector3();
            if (canCaluclate)
            {
                auxiliarPlaneNormal = Vector3.Cross(aux - start, end - start);
                auxiliarPlaneNormal.Normalize();
            }
            foreach (var point in points)
            {
                if (start == end)
                {
                    retList.Add(0.5);
                }
                else
                {
                    // Points off the arc between start and end get 0 or 1 from ClampCirc instead
                    // of an arc weight.
                    if (!IsPointOnCircleSegmentReturnParams(canCaluclate, auxiliarPlaneNormal, start, end, parameters1, point, out CircleParameters parameters2))
                    {
                        ClampCirc(clampPointTo, retList);
                        continue;
                    }
                    CalculateCirclePointsAngleAndDistance(parameters1, startInterpolation, point, out double angleStart, out double _);
                    CalculateCirclePointsAngleAndDistance(parameters1, point, endInterpolation, out double angleEnd, out double _);
                    // The weight is the share of angle still ahead on the way from
                    // startInterpolation through the point to endInterpolation. Example:
                    // angleStart π/4 and angleEnd 3π/4 give 1 - 0.25 = 0.75.
                    retList.Add(1.0 - angleStart / (angleStart + angleEnd));
                }
            }
            return retList;
        }

        /// <summary>
        /// CalculateRotationMatrix: calculates a rotation matrix
        /// </summary>
        /// <param name="planeNormal">(0, 0, 1) for XY rotation</param>
        /// <param name="center">center of rotation</param>
        /// <param name="angle">angle of rotation</param>
        public static Matrix CalculateRotationMatrix(Vector3 planeNormal, Vector3 center, double angle)
        {
            // The angle is passed on as radians, unlike RotateMatrix, which takes degrees.
            var quaternion = CreateQuaternionFromAngleInRadian(planeNormal, angle);
            var rotationMatrix = Matrix.Identity;
            rotationMatrix.RotateAt(quaternion, center);
            return rotationMatrix;
        }

        public static Vector3 CreateQuaternion(Vector3 normalizedVector, double angle)
        {
            angle = (angle / 180.0) * Math.PI;
            return CreateQuaternionFromAngleInRadian(normalizedVector, angle);
        }

        public static Vector3 CreateQuaternionFromAngleInRadian(Vector3 normalizedVector, double angleInRadian)
        {
            // A unit quaternion is packed into a Vector3: X holds the scalar cos(θ/2), and Y, Z
            // and W hold the axis scaled by sin(θ/2). Example: axis (0,0,1) and π give (0,0,0,1)
            // up to rounding. The axis must be unit length for the result to be unit length.
            var retQuat = new Vector3();
            var angleSin = Math.Sin(angleInRadian / 2);
            var x = normalizedVector.X * angleSin;
            var y = normalizedVector.Y * angleSin;
            var z = normalizedVector.Z * angleSin;
            var angleCos = Math.Cos(angleInRadian / 2);

            retQuat.X = angleCos;
            retQuat.Y = x;
            retQuat.Z = y;
            retQuat.W = z;
            return retQuat;
        }

        /// <summary>
        /// Distance of a single point from a Line
        /// </summary>
        public static double DistPointOfLine(Vector3 point, Vector3 pointOfLine, Vector3 normedTangent)
        {
            // The length of tangent × (point - pointOfLine) equals the distance only for a unit
            // tangent; otherwise it is scaled by the tangent's length. Example: point (0,3,0) and
            // a line through the origin along (1,0,0) give the cross product (0,0,3) and distance
            // 3.
            var vectorDiff = new Vector3(point.X - pointOfLine.X, point.Y - pointOfLine.Y, point.Z - pointOfLine.Z);
            var trVector = new Vector3(normedTangent.Y * vectorDiff.Z - normedTangent.Z * vectorDiff.Y, normedTangent.Z * vectorDiff.X - normedTangent.X * vectorDiff.Z, normedTangent.X * vectorDiff.Y - normedTangent.Y * vectorDiff.X);
            return Math.Sqrt(trVector.X * trVector.X + trVector.Y * trVector.Y + trVector.Z * trVector.Z);
        }

        public static double DistPosOnCirc(Vector3 startPosition, Vector3 viaPosition, Vector3 endPosition, Vector3 checkPosition, out double distanceFromCircle)
        {
            distanceFromCircle = -1;
            // Returns the start→via→end sweep in degrees, chosen the same way as in
            // CalculateArcAngle. Both the return value and distanceFromCircle are -1 when no
            // circle exists or when start and via lie on one line through the center.
            if (!CalcCircleCenter(startPosition, viaPosition, endPosition, out Vector3 center))
            {
                return -1;
            }

            var r = (startPosition - center).Length;
            var v1 = startPosition - center;
            var v2 = viaPosition - center;
            var v3 = endPosition - center;
            v1.Normalize();
            v2.Normalize();
            v3.Normalize();

            var v1v2 = Vector3.Cross(v1, v2);
            if (Math.Abs(v1v2.Length) < double.Epsilon)
            {
                return -1;
            }

            var v1v3 = Vector3.Cross(v1, v3);
            var dot = v1 * v3;
            dot = v1v2 * v1v3 > 0 ? v1 * v2 > dot ? AcosLim(dot) : 2 * Math.PI - AcosLim(dot) : 2 * Math.PI - AcosLim(dot);

            var alpha = dot;

            alpha = (180 / Math.PI) * alpha;

            // checkPosition is split into its offset from the circle plane (parallelDist) and its
            // in-plane radial offset from the circle (orthDist). Example: a unit circle about the
            // origin in XY and check (2,0,1) give 1 and 1, so the distance is √2.
            var n = Vector3.Cross(v2, v1);
            n.Normalize();
            var v = checkPosition - center;
            ProjectVectorIntoPlane(n, v, ref v);
            var pProj = center + v;
            v = checkPosition - pProj;
            var parallelDist = v.Length;
            v = pProj - center;
            var orthDist = v.Length - r;
            distanceFromCircle = Math.Sqrt(parallelDist * parallelDist + orthDist * orthDist);
            return alpha;
        }

        /// <summary>
        /// Generate Arc segment
        /// Clockwise or CounterClock
        /// </summary>
        public static bool GenerateArcSegment(Func<Matrix, IPosition> createPosition, ICollection<IPosition> circSegmentPoints, Matrix startPosition, Matrix auxiliarPosition, Matrix endPosition, double stepAngle)
        {
            // Both exceptions are raised before anything is added to circSegmentPoints.
            if (circSegmentPoints == null || createPosition == null)
            {
                throw new ArgumentException($"circSegmentPoints: {circSegmentPoints}. createPosition: {createPosition}");
            }
            if (stepAngle <= 0)
            {
                throw new ArgumentOutOfRangeException("Angle must be greater then 0");
            }
            circSegmentPoints.Add(createPosition(startPosition));
            var circAxis = new Vector3();
            bool canCaluclate = MathUtils.CalcCircleCenter(startPosition.GetP(), auxiliarPosition.GetP(), endPosition.GetP(), out Vector3 circCenter);
            var arcAngle = canCaluclate ? CalculateCircAngleAndAxis(startPosition.GetP(), auxiliarPosition.GetP(), endPosition.GetP(), circCenter, out circAxis) : double.NaN;
            if (canCaluclate && !double.IsNaN(arcAngle))
            {
                // A step that is not smaller than the whole arc is halved, so at least two points
                // follow the start. The last rotation uses arcAngle exactly, so the final point
                // lands on the end. Example: arc 90 and step 40 give ceil(2.25) = 3 rotations, to
                // 40, 80 and 90; arc 30 and step 40 give 15 and 30.
                var currAngle = stepAngle >= arcAngle ? arcAngle / 2 : stepAngle;
                var rotationCount = Math.Ceiling(arcAngle / currAngle);
                for (var i = 0; i < (int)rotationCount; i++)
                {
                    var translationMatrix = startPosition;
                    // Each point is rotated from startPosition by the cumulative angle about the
                    // circle center and axis, in degrees.
                    RotateMatrix(ref translationMatrix, circCenter, circAxis, i >= (int)rotationCount - 1 ? arcAngle : currAngle * (i + 1));
                    circSegmentPoints.Add(createPosition(translationMatrix));
                }
            }
            else
            {
                // Without a circle or a valid angle, auxiliar and end are appended unchanged after
                // the start, and false reports this fallback.
                circSegmentPoints.Add(createPosition(auxiliarPosition));
                circSegmentPoints.Add(createPosition(endPosition));
                return false;
            }
            return true;
        }

        public static double GetPathDirection(Matrix? previousFrame, Matrix actFrame, Matrix? nextFrame, ref Vector3 directionVector)
        {
            // Prefers the direction toward nextFrame when it is valid and farther than
            // MinDistBetweenPoints from actFrame (result 1), then the direction from previousFrame
            // (result -1), and otherwise +Z (result 0). The vector is not normalized.
            if (Utils.IsNotNullAndIsValid(nextFrame) && !nextFrame.Value.GetP().EqualsThreshold(actFrame.GetP(), MinDistBetweenPoints))
            {
                directionVector = Vector3.Subtract(nextFrame.Value.GetP(), actFrame.GetP());
                return 1;
            }
            if (Utils.IsNotNullAndIsValid(previousFrame))
            {
                directionVector = Vector3.Subtract(actFrame.GetP(), previousFrame.Value.GetP());
                return -1;
            }
            directionVector = new Vector3(0, 0, 1, 0);
            return 0;
        }

        public static bool IsPointOnCircleSegmentReturnParams(bool canCaluclate, Vector3 planeNormal, Vector3 start, Vector3 end, CircleParameters parameters, Vector3 point, out CircleParameters parameters2)
        {
            // The point is projected into the arc plane through start and pushed onto the circle
            // by giving its direction from the center the radius. A second circle is then built
            // through start, that point and end, all relative to the center. Its Tangent1 and
            // Tangent3 match the original only when the point lies between start and end; on the
            // remaining arc the normal, and with it each tangent, flips.
            var projectionPoint = ProjectPointOnPlane(planeNormal, start, point);
            var projectionDirection = projectionPoint - parameters.Center;
            var canCaluclate2 = CalculateCircleParameters(start - parameters.Center, SetVectorLength(projectionDirection, parameters.Radius), end - parameters.Center, out parameters2);
            return canCaluclate && canCaluclate2 && parameters.Tangent1.EqualsThreshold(parameters2.Tangent1) && parameters.Tangent3.EqualsThreshold(parameters2.Tangent3);
        }

        public static bool IsPositionCircVia(IList<ISnapperPosition> positions, int index)
        {
            if (positions == null)
            {
                return false;
            }
            // Counts Circ-typed positions from index down to 1, not counting index 0. Circ
            // positions alternate between via and end, so an odd count marks a via. Example: Circ
            // at indices 1 and 2 makes index 1 a via (count 1) and index 2 an end (count 2).
            var circCounter = 0;
            for (var i = index; i > 0; i--)
            {
                if ((DetectedSegmentType)positions[i].GetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE) == DetectedSegmentType.Circ)
                {
                    circCounter++;
                }
            }
            return index > 0 && (DetectedSegmentType)positions[index].GetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE) == DetectedSegmentType.Circ && circCounter % 2 != 0;
        }

        public static bool IsPositionCircEnd(IList<ISnapperPosition> positions, int index)
        {
            if (positions == null)
            {
                return false;
            }

            var circCounter = 0;
            for (var i = index; i > 0; i--)
            {
                if ((DetectedSegmentType)positions[i].GetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE) == DetectedSegmentType.Circ)
                {
                    circCounter++;
                }
            }

            // Uses the same count; an even count marks an arc end, and index 0 is never an end.
            return index > 0 && (DetectedSegmentType)positions[index].GetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE) == DetectedSegmentType.Circ && circCounter % 2 == 0;
        }

        public static int PointOnWhichSideOfLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            // The point is assumed to lie on the line already, as the projection in
            // ProjectPointOnLineSegment does; only the direction from linePoint1 and the distance
            // are tested. 0 means on the segment, 1 before linePoint1 (a NaN dot product lands
            // here too), and 2 beyond linePoint2.
            if (point == linePoint1)
            {
                return 0;
            }

            var v = linePoint2 - linePoint1;
            var w = point - linePoint1;
            if (!(Vector3.Dot(w, v) > 0))
            {
                return 1;
            }

            if (!(w.Length <= v.Length))
            {
                return 2;
            }

            return 0;
        }

        public static Vector3 ProjectPointOnLine(Vector3 linePoint, Vector3 lineVec, Vector3 point)
        {
            // Normalizing makes dist the signed length along the line, so lineVec may have any
            // nonzero length.
            lineVec.Normalize();
            var dist = Vector3.Dot(point - linePoint, lineVec);
            return linePoint + lineVec * dist;
        }

        /// <summary>
        /// Project a point onto a line
        /// </summary>
        /// <returns>Position of point, line start or line end</returns>
        /// <param name="linePoint1">Point 1</param>
        /// <param name="linePoint2">Point 2</param>
        /// <param name="point">Point to project onto line</param>
        public static Vector3 ProjectPointOnLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            var lineVec = linePoint2 - linePoint1;
            lineVec.Normalize();
            // The point is projected onto the infinite line, and the projection is clamped to the
            // nearer endpoint if it falls outside. Example: segment (0,0,0)–(10,0,0) and point
            // (12,3,0) project to (12,0,0), which lies beyond the segment, so (10,0,0) is
            // returned.
            var nearestPointOnLine = ProjectPointOnLine(linePoint1, lineVec, point);
            var pointSide = PointOnWhichSideOfLineSegment(linePoint1, linePoint2, nearestPointOnLine);
            if (pointSide == 0)
            {
                return nearestPointOnLine;
            }

            if (pointSide == 1)
            {
                return linePoint1;
            }

            if (pointSide == 2)
            {
                return linePoint2;
            }

            return new Vector3(double.NaN, double.NaN, double.NaN);
        }

        public static Vector3 ProjectPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
        {
            // Moves the point back along the normal by its signed distance. Example: normal
            // (0,0,1), plane point at the origin and point (1,2,5) give distance 5 and result
            // (1,2,0). The normal must be unit length, because the distance scales with it while
            // SetVectorLength keeps only its direction.
            var dist = SignedDistancePlanePoint(planeNormal, planePoint, point);
            dist *= -1;
            var v = SetVectorLength(planeNormal, dist);
            return point + v;
        }

        /// <summary>
        /// Projects the Vector into the plane, only if normal of plane is normed
        /// </summary>
        /// <param name="normalOfPlane">Normed! Vector</param>
        public static void ProjectVectorIntoPlane(Vector3 normalOfPlane, Vector3 sourceVector, ref Vector3 projectedVector)
        {
            var scalarProduct = normalOfPlane * sourceVector;
            // Removes the normal component. DistPosOnCirc passes one variable as both the source
            // and the ref target.
            projectedVector = sourceVector + normalOfPlane * -scalarProduct;
        }

        /// <summary>
        /// RotateMatrix: calculates a rotated matrix
        /// </summary>
        /// <param name="toRotate">Matrix to rotate</param>
        /// <param name="rotationPoint">Center of rotation</param>
        /// <param name="rotationAxis">Axis of rotation, must be normalized</param>
        /// <param name="angle">Angle of rotation</param>
        public static void RotateMatrix(ref Matrix toRotate, Vector3 rotationPoint, Vector3 rotationAxis, double angle)
        {
            // The angle is in degrees; CreateQuaternion converts it to radians.
            var quaternion = CreateQuaternion(rotationAxis, angle);
            toRotate.RotateAt(quaternion, rotationPoint);
        }

        public static Vector3 SetVectorLength(Vector3 vector, double size)
        {
            // A negative size points the result opposite to the input, which ProjectPointOnPlane
            // relies on to move toward the plane.
            var unitVector = vector;
            unitVector.Normalize();
            return unitVector * size;
        }

        public static double SignedDistancePlanePoint(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
        {
            // Positive on the side the normal points to; it is the true distance only for a unit
            // normal.
            return Vector3.Dot(planeNormal, point - planePoint);
        }

        #endregion Public Functions

        #region Private Functions

        private static void ClampCirc(ClampPointTo clampPointTo, ICollection<double> retList)
        {
            // End clamps to weight 0 and any other value to 1, matching the end and start weights
            // of the arc variant of CalculateDistancesWeighted.
            retList.Add(clampPointTo == ClampPointTo.End ? 0 : 1);
        }

        #endregion Private Functions
    }
}
