using System.Collections.Generic;
using System.Linq;

using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;

using System;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Utility class that provides interpolation algorithms.
    /// </summary>
    public static class NormalInterpolation
    {
        /// <summary>
        /// Interpolates the angles between the surface normals of the start P1(x, y, z) and the surface normals of the end P(n)(x, y, z).
        /// </summary>
        /// <param name="positions">The positions 1(x, y, z) to n, including the start position 1(x, y, z) and end positon n(x, y, z).</param>
        /// <returns>The interpolated positions including the start and end position.</returns>
        public static IList<ISnapperPosition> InterpolateNormals(ICollection<ISnapperPosition> positions)
        {
            return Interpolate(positions, true, false, false);
        }

        /// <summary>
        /// Interpolates the angles between the surface normals of the start P1(x, y, z) and the surface normals of the end P(n)(x, y, z) and
        /// the angles between the orientation vectors of the start P1(x, y, z) and the angles between the orientation vectors of the end P(n)(x, y, z).
        /// </summary>
        /// <param name="positions">The positions 1(x, y, z) to n, including the start position 1(x, y, z) and the end position 1(x, y, z).</param>
        /// <returns>The interpolated positions including the start and end position.</returns>
        public static IList<ISnapperPosition> InterpolateNormalsAndOrientations(ICollection<ISnapperPosition> positions)
        {
            return Interpolate(positions, true, true, false);
        }

        /// <summary>
        /// Interpolates the angles between the surface normals and the angles between the orientation vectors of the start P1(x, y, z) and of the end P(n)(x, y, z) in a circular movement.
        /// </summary>
        /// <param name="start">The start of the circular movement.</param>
        /// <param name="aux">The aux of the circular movement.</param>
        /// <param name="end">The end of the circular movement.</param>
        /// <param name="startInterpolation">
        /// The start of the interpolation.
        /// <para/>
        /// For better results this value should be <paramref name="start"/>.
        /// </param>
        /// <param name="endInterpolation">
        /// The end of the interpolation.
        /// <para/>
        /// For better results this value should <paramref name="end"/>.
        /// </param>
        /// <param name="positions">The positions 1(x, y, z) to n.</param>
        /// <param name="clampPointTo">
        /// Specifies how the positions should be clamped to an position on the circle.
        /// <para/>
        /// <see cref="ClampPointTo.StartPoint"/> results in the distances from <paramref name="start"/> to <paramref name="positions"/> to evaluate linear.
        /// <para/>
        /// <see cref="ClampPointTo.Aux"/> results in a mixed distance evaluation.
        /// <para/>
        /// <see cref="ClampPointTo.EndPoint"/> results in the distances the positions on the circle to <paramref name="positions"/> to evaluate linear.
        /// </param>
        /// <returns>The interpolated positions including the start and end position.</returns>
        public static IList<ISnapperPosition> InterpolateNormalsAndOrientationsCirc(ISnapperPosition start, ISnapperPosition aux, ISnapperPosition end,
                                                             ISnapperPosition startInterpolation, ISnapperPosition endInterpolation,
                                                             ICollection<ISnapperPosition> positions,
                                                             ClampPointTo clampPointTo)
        {
            return InterpolateCirc(new List<ISnapperPosition> { start, aux, end }, startInterpolation, endInterpolation, positions, clampPointTo, true, true);
        }

        /// <summary>
        /// Interpolates the angles between the surface normals of the start P1(x, y, z) and the surface normals of the end P(n)(x, y, z) in a circular movement.
        /// </summary>
        /// <param name="start">The start of the circular movement.</param>
        /// <param name="aux">The aux of the circular movement.</param>
        /// <param name="end">The end of the circular movement.</param>
        /// <param name="startInterpolation">
        /// The start of the interpolation.
        /// <para/>
        /// For better results this value should be <paramref name="start"/>.
        /// </param>
        /// <param name="endInterpolation">
        /// The end of the interpolation.
        /// <para/>
        /// For better results this value should <paramref name="end"/>.
        /// </param>
        /// <param name="positions">The positions 1(x, y, z) to n.</param>
        /// <param name="clampPointTo">
        /// Specifies how the positions should be clamped to an position on the circle.
        /// <para/>
        /// <see cref="ClampPointTo.StartPoint"/> results in the distances from <paramref name="start"/> to <paramref name="positions"/> to evaluate linear.
        /// <para/>
        /// <see cref="ClampPointTo.Aux"/> results in a mixed distance evaluation.
        /// <para/>
        /// <see cref="ClampPointTo.EndPoint"/> results in the distances the positions on the circle to <paramref name="positions"/> to evaluate linear.
        /// </param>
        /// <returns>The interpolated positions including the start and end position.</returns>
        public static IList<ISnapperPosition> InterpolateNormalsCirc(ISnapperPosition start, ISnapperPosition aux, ISnapperPosition end,
                                                             ISnapperPosition startInterpolation, ISnapperPosition endInterpolation,
                                                             ICollection<ISnapperPosition> positions,
                                                             ClampPointTo clampPointTo)
        {
            return InterpolateCirc(new List<ISnapperPosition> { start, aux, end }, startInterpolation, endInterpolation, positions, clampPointTo, true, false);
        }

        /// <summary>
        /// Interpolates the angles between the surface normals of the start P1(x, y, z) and the surface normals of the end P(n)(x, y, z)
        /// but using indexed <see cref="ISnapperPosition.SurfaceNormals"/> from <see cref="ISnapperPosition.SurfaceNormals"/>.
        /// </summary>
        /// <param name="positions">The positions 1(x, y, z) to n, including the start position 1(x, y, z) and end positon n(x, y, z).</param>
        /// <returns>The interpolated positions including the start and end position.</returns>
        public static IList<ISnapperPosition> InterpolateNormalsFromIndex(ICollection<ISnapperPosition> positions)
        {
            return Interpolate(positions, true, false, true);
        }

        /// <summary>
        /// Interpolates the angles between the orientation vectors of the start P1(x, y, z) and the angles between the orientation vectors of the end P(n)(x, y, z).
        /// </summary>
        /// <param name="positions">The positions 1(x, y, z) to n, including the start position 1(x, y, z) and the end position 1(x, y, z).</param>
        /// <returns>The interpolated positions including the start and end position.</returns>
        public static IList<ISnapperPosition> InterpolateOrientations(ICollection<ISnapperPosition> positions)
        {
            return Interpolate(positions, false, true, false);
        }

        /// <summary>
        /// Interpolates the angles between the the orientation vectors of the start P1(x, y, z) and the angles between the orientation vectors of the end P(n)(x, y, z) in a circular movement.
        /// </summary>
        /// <param name="start">The start of the circular movement.</param>
        /// <param name="aux">The aux of the circular movement.</param>
        /// <param name="end">The end of the circular movement.</param>
        /// <param name="startInterpolation">
        /// The start of the interpolation.
        /// <para/>
        /// For better results this value should be <paramref name="start"/>.
        /// </param>
        /// <param name="endInterpolation">
        /// The end of the interpolation.
        /// <para/>
        /// For better results this value should <paramref name="end"/>.
        /// </param>
        /// <param name="positions">The positions 1(x, y, z) to n.</param>
        /// <param name="clampPointTo">
        /// Specifies how the positions should be clamped to an position on the circle.
        /// <para/>
        /// <see cref="ClampPointTo.StartPoint"/> results in the distances from <paramref name="start"/> to <paramref name="positions"/> to evaluate linear.
        /// <para/>
        /// <see cref="ClampPointTo.Aux"/> results in a mixed distance evaluation.
        /// <para/>
        /// <see cref="ClampPointTo.EndPoint"/> results in the distances the positions on the circle to <paramref name="positions"/> to evaluate linear.
        /// </param>
        /// <returns>The interpolated positions including the start and end position.</returns>
        public static IList<ISnapperPosition> InterpolateOrientationsCirc(ISnapperPosition start, ISnapperPosition aux, ISnapperPosition end,
                                                                          ISnapperPosition startInterpolation, ISnapperPosition endInterpolation,
                                                                          ICollection<ISnapperPosition> positions,
                                                                          ClampPointTo clampPointTo)
        {
            return InterpolateCirc(new List<ISnapperPosition> { start, aux, end }, startInterpolation, endInterpolation, positions, clampPointTo, false, true);
        }

        private static bool CheckParametersForInterpolateCirc(out ISnapperPosition start, out ISnapperPosition aux, out ISnapperPosition end,
                                                              ICollection<ISnapperPosition> positions,
                                                              ICollection<ISnapperPosition> circPositions)
        {
            // A circular interpolation needs at least one position and exactly the first three
            // circle points, and none of them may be null.
            if (positions != null
                && positions.Count >= 1
                && positions.Select(p => p == null).Contains(true) == false
                && circPositions != null
                && circPositions.Count >= 3
                && circPositions.Select(p => p == null).Contains(true) == false)
            {
                start = circPositions.ElementAt(0);
                aux = circPositions.ElementAt(1);
                end = circPositions.ElementAt(2);
                return true;
            }

            start = null;
            aux = null;
            end = null;
            return false;
        }

        private static IList<ISnapperPosition> Interpolate(ICollection<ISnapperPosition> positions, bool interpolateSurfaceNormals,
                                                           bool interpolateOrientations, bool fromIndex)
        {
            var result = new List<ISnapperPosition>();

            // Fewer than three positions leaves nothing between start and end to interpolate, so
            // an empty list is returned.
            if (positions == null
                || positions.Count < 3
                || positions.Select(p => p == null).Contains(true))
            {
                return result;
            }

            var start = positions.First();
            var end = positions.Last();

            Vector3 startSurfaceNormalR;
            Vector3 startSurfaceNormalL;
            // If start or end lacks either normal, normal interpolation is turned off for the
            // whole run, while orientations are still interpolated.
            interpolateSurfaceNormals &= RetrieveSurfaceNormals(start, out startSurfaceNormalR, out startSurfaceNormalL, fromIndex);

            Vector3 endSurfaceNormalR;
            Vector3 endSurfaceNormalL;
            interpolateSurfaceNormals &= RetrieveSurfaceNormals(end, out endSurfaceNormalR, out endSurfaceNormalL, fromIndex);

            Vector3 startAPos;
            Vector3 startOPos;
            Vector3 startNPos;
            RetrieveOrientationVectors(start, out startAPos, out startOPos, out startNPos);

            Vector3 endAPos;
            Vector3 endOPos;
            Vector3 endNPos;
            RetrieveOrientationVectors(end, out endAPos, out endOPos, out endNPos);

            //
            // The list that is returned contains all the interpolated positions.
            //
            result.AddRange(positions);

            //
            // We dont need the start and end anymore we already have there values and now
            // are going to interpolate ONLY the positions between them.
            //
            result.Remove(result.First());
            // Remove drops the first equal element, so a start or end object that also appears
            // inside the list is removed there as well.
            result.Remove(result.Last());

            // Each weight belongs to the start, and 1 - weight to the end. For example, a weight
            // of 0.25 gives 0.25 * start + 0.75 * end.
            var distancesWeighted = MathUtils.CalculateDistancesWeighted(start.Position.GetP(), end.Position.GetP(), result.Select(e => e.Position.GetP()));
            // Both bounds are checked so that a shorter weight list cannot cause an index out of
            // range.
            for (var i = 0; i < result.Count && i < distancesWeighted.Count; ++i)
            {
                var position = result[i];
                var weight = distancesWeighted[i];
                var weightFactor = 1.0d - weight;

                if (interpolateSurfaceNormals)
                {
                    var newSurfaceNormalR = (weight * startSurfaceNormalR) + (weightFactor * endSurfaceNormalR);
                    var newSurfaceNormalL = (weight * startSurfaceNormalL) + (weightFactor * endSurfaceNormalL);

                    // A blend of two unit vectors is shorter than unit length, for example 0.5 of
                    // two perpendicular vectors is about 0.707 long, so it is normalized again.
                    newSurfaceNormalR.Normalize();
                    newSurfaceNormalL.Normalize();

                    if (fromIndex)
                    {
                        // The normals list is rebuilt to hold only the two new normals, so the
                        // right index is reset to 0 and the left index to 1.
                        position.SurfaceNormals.Clear();
                        position.SurfaceNormals.Add(newSurfaceNormalR);
                        position.SurfaceNormals.Add(newSurfaceNormalL);

                        position.SetPropertyValue(SnapperPropertyNames.NormalRightIndexPropertyName, 0);
                        position.SetPropertyValue(SnapperPropertyNames.NormalLeftIndexPropertyName, 1);
                    }
                    else
                    {
                        position.SetPropertyValue(SnapperPropertyNames.SurfaceNormalLPropertyName, newSurfaceNormalL);
                        position.SetPropertyValue(SnapperPropertyNames.SurfaceNormalRPropertyName, newSurfaceNormalR);
                    }
                }

                if (interpolateOrientations)
                {
                    var matrix = position.Position;
                    var newAPos = (weight * startAPos) + (weightFactor * endAPos);
                    var newOPos = (weight * startOPos) + (weightFactor * endOPos);
                    var newNPos = (weight * startNPos) + (weightFactor * endNPos);

                    newAPos.Normalize();
                    newOPos.Normalize();
                    newNPos.Normalize();

                    matrix.SetA(newAPos);
                    matrix.SetO(newOPos);
                    matrix.SetN(newNPos);
                    // A, O and N are blended and normalized on their own and are no longer
                    // orthogonal, so the matrix is made uniform again before it is written back.
                    matrix.Uniform();

                    // The matrix is changed as a copy taken from Position and has to be assigned
                    // back for the change to take effect.
                    position.Position = matrix;
                }
            }

            return result;
        }

        private static IList<ISnapperPosition> InterpolateCirc(ICollection<ISnapperPosition> circPositions,
                                                                      ISnapperPosition startInterpolation, ISnapperPosition endInterpolation,
                                                                      ICollection<ISnapperPosition> positions,
                                                                      ClampPointTo clampPointTo,
                                                                      bool interpolateSurfaceNormals,
                                                                      bool interpolateOrientations)
        {
            var result = new List<ISnapperPosition>();

            ISnapperPosition start;
            ISnapperPosition aux;
            ISnapperPosition end;
            if (CheckParametersForInterpolateCirc(out start, out aux, out end, positions, circPositions) == false)
            {
                return result;
            }

            Vector3 startSurfaceNormalR;
            Vector3 startSurfaceNormalL;
            // Circular interpolation always reads the named normal properties, never the indexed
            // normals, and takes them from the interpolation bounds rather than from the circle
            // points.
            interpolateSurfaceNormals &= RetrieveSurfaceNormals(startInterpolation, out startSurfaceNormalR, out startSurfaceNormalL, false);

            Vector3 endSurfaceNormalR;
            Vector3 endSurfaceNormalL;
            interpolateSurfaceNormals &= RetrieveSurfaceNormals(endInterpolation, out endSurfaceNormalR, out endSurfaceNormalL, false);

            Vector3 startAPos;
            Vector3 startOPos;
            Vector3 startNPos;
            RetrieveOrientationVectors(startInterpolation, out startAPos, out startOPos, out startNPos);

            Vector3 endAPos;
            Vector3 endOPos;
            Vector3 endNPos;
            RetrieveOrientationVectors(endInterpolation, out endAPos, out endOPos, out endNPos);

            var distancesWeighted = MathUtils.CalculateDistancesWeighted(
                start.Position.GetP(),
                aux.Position.GetP(),
                end.Position.GetP(),
                startInterpolation.Position.GetP(),
                endInterpolation.Position.GetP(),
                positions.Select(e => e.Position.GetP()),
                clampPointTo);

            var result2 = new List<ISnapperPosition>(positions);

            CircleParameters circle;
            // The plane normal is only computed when the three circle points define a circle.
            // Otherwise it stays zero and the rotations below stay identity.
            var rightCirc = MathUtils.CalculateCircleParameters(start.Position.GetP(), aux.Position.GetP(), end.Position.GetP(), out circle);
            Vector3 planeNormal = default(Vector3);
            if (rightCirc)
            {
                planeNormal = Vector3.Cross(aux.Position.GetP() - start.Position.GetP(), end.Position.GetP() - start.Position.GetP());
                planeNormal.Normalize();
            }

            for (var i = 0; i < result2.Count && i < distancesWeighted.Count; ++i)
            {
                var position = result2[i];
                var weight = distancesWeighted[i];
                var weightFactor = 1.0d - weight;
                Matrix startRotation = Matrix.Identity;
                Matrix endRotation = Matrix.Identity;

                CircleParameters pointsCircle;
                // Only points on the arc are rotated. Other points blend the start and end vectors
                // unrotated, like the straight interpolation.
                if (MathUtils.IsPointOnCircleSegmentReturnParams(rightCirc, planeNormal, start.Position.GetP(), end.Position.GetP(), circle, position.Position.GetP(), out pointsCircle))
                {
                    var projectedPoint = MathUtils.ProjectPointOnPlane(planeNormal, start.Position.GetP(), position.Position.GetP());
                    // The point is projected onto the circle plane and then pushed out to the
                    // radius, so the angles are measured on the arc itself.
                    var circlePoint = MathUtils.SetVectorLength(projectedPoint - circle.Center, circle.Radius) + circle.Center;

                    double startAngle;
                    double startDistance;
                    MathUtils.CalculateCirclePointsAngleAndDistance(circle, startInterpolation.Position.GetP(), circlePoint, out startAngle, out startDistance);

                    double endAngle;
                    double endDistance;
                    MathUtils.CalculateCirclePointsAngleAndDistance(circle, circlePoint, endInterpolation.Position.GetP(), out endAngle, out endDistance);

                    // The start vectors are turned forward by the arc angle from the start to the
                    // point, and the end vectors are turned back by the angle from the point to
                    // the end, so both agree near the point before blending.
                    startRotation = MathUtils.CalculateRotationMatrix(planeNormal, circle.Center, startAngle);
                    endRotation = MathUtils.CalculateRotationMatrix(planeNormal, circle.Center, -endAngle);
                }

                if (interpolateSurfaceNormals)
                {
                    var newSurfaceNormalR = (weight * startSurfaceNormalR.TransformDirection(startRotation)) + (weightFactor * endSurfaceNormalR.TransformDirection(endRotation));
                    var newSurfaceNormalL = (weight * startSurfaceNormalL.TransformDirection(startRotation)) + (weightFactor * endSurfaceNormalL.TransformDirection(endRotation));

                    newSurfaceNormalR.Normalize();
                    newSurfaceNormalL.Normalize();

                    position.SetPropertyValue(SnapperPropertyNames.SurfaceNormalLPropertyName, newSurfaceNormalL);
                    position.SetPropertyValue(SnapperPropertyNames.SurfaceNormalRPropertyName, newSurfaceNormalR);
                }

                if (interpolateOrientations)
                {
                    var newStartAPos = startAPos.TransformDirection(startRotation);
                    var newStartOPos = startOPos.TransformDirection(startRotation);
                    var newStartNPos = startNPos.TransformDirection(startRotation);

                    var newEndAPos = endAPos.TransformDirection(endRotation);
                    var newEndOPos = endOPos.TransformDirection(endRotation);
                    var newEndNPos = endNPos.TransformDirection(endRotation);

                    var matrix = position.Position;
                    var newAPos = (weight * newStartAPos) + (weightFactor * newEndAPos);
                    var newOPos = (weight * newStartOPos) + (weightFactor * newEndOPos);
                    var newNPos = (weight * newStartNPos) + (weightFactor * newEndNPos);

                    newAPos.Normalize();
                    newOPos.Normalize();
                    newNPos.Normalize();

                    matrix.SetA(newAPos);
                    matrix.SetO(newOPos);
                    matrix.SetN(newNPos);
                    matrix.Uniform();

                    position.Position = matrix;
                }

                // Unlike the straight case, every position is changed and returned, including any
                // first and last entries.
                result.Add(position);
            }

            return result;
        }

        private static void RetrieveOrientationVectors(IPosition position, out Vector3 a, out Vector3 o, out Vector3 n)
        {
            a = position.Position.GetA();
            o = position.Position.GetO();
            n = position.Position.GetN();
        }

        private static bool RetrieveSurfaceNormals(ISnapperPosition position, out Vector3 NormalR, out Vector3 NormalL, bool fromIndex)
        {
            var result = true;

            if (fromIndex == false)
            {
                // Both lookups always run, so both out values are assigned even when the first one
                // fails.
                result &= position.HasContainerPropertyValue(SnapperPropertyNames.SurfaceNormalRPropertyName, out NormalR);
                result &= position.HasContainerPropertyValue(SnapperPropertyNames.SurfaceNormalLPropertyName, out NormalL);
            }
            else
            {
                NormalR = default(Vector3);
                NormalL = default(Vector3);

                int rightIndex;
                result &= position.HasContainerPropertyValue(SnapperPropertyNames.NormalRightIndexPropertyName, out rightIndex);
                int leftIndex;
                result &= position.HasContainerPropertyValue(SnapperPropertyNames.NormalLeftIndexPropertyName, out leftIndex);

                if (result)
                {
                    // The indices are used without a range check against SurfaceNormals.
                    NormalR = position.SurfaceNormals[rightIndex];
                    NormalL = position.SurfaceNormals[leftIndex];
                }
            }

            return result;
        }
    }
}
