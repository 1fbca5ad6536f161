/*
 * Models one circular arc through a start, an auxiliary and a target point, with arc length from
 * the start as its local parameter. The constructor gets the centre and radius from the three
 * points and then derives unit normals from the centre to both ends, the plane normal and unit end
 * tangents. EstimateParameterDistance turns the swept angle into arc length, and EvaluateAt
 * rotates the start radius by dt over the radius. SetFixedBoundaries passes the end tangents to
 * the spline as fixed derivatives, so neighbouring segments can join the arc smoothly.
 */
using System;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    public class CircApprox : ApproximationBase
    {
        #region Felder

        #region private

        private readonly double m_radius;
        private Vector3 m_bi_normal;
        private Vector3 m_normal_left;
        private Vector3 m_normal_right;
        private Vector3 m_tangent_left;
        private Vector3 m_tangent_right;

        #endregion Felder

        #endregion Eigenschaften

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="CircApprox" /> class.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="aux">The aux.</param>
        /// <param name="target">The target.</param>
        public CircApprox(Point start, Point aux, Point target) : base(start, target, UX.LanviTix.ProcessLayer.Shared.Enums.DetectedSegmentType.Circle)
        {
            this.m_center = new Point();
            this.m_p_aux = new Point();

            CircleParameters result = default(CircleParameters);
            MathUtils.CalculateCircleParameters(start?.Vector ?? default(Vector3), aux?.Vector ?? default(Vector3), target?.Vector ?? default(Vector3), out result);

            m_p_aux = aux;
            m_center = new Point(result.Center);
            m_radius = result.Radius;

            // save Tangent1 and Tangent3 as beginning tangents
            m_tangent_left  = result.Tangent1;
            m_tangent_right = result.Tangent3;
            CalcNormalsAndTangents();
        }

        #endregion Konstruktoren

        #region Eigenschaften-ReSharper

        private readonly Point m_center;
        private readonly Point m_p_aux;

        /// <summary>
        /// Empty because centre, radius, normals and tangents are all set in the constructor.
        /// </summary>
        public override void CalcCoeff()
        {/* no additional coefficients needed */}

        /// <summary>
        /// Normals run from the centre to each end point. The plane normal is the cross product of
        /// the two chords from the auxiliary point. Each tangent is the plane normal crossed with
        /// that end's normal, so it lies in the circle's plane at a right angle to the radius.
        /// </summary>
        public void CalcNormalsAndTangents()
        {
            m_normal_left = MPLeft.Vector - m_center.Vector;
            m_normal_right = MPRight.Vector - m_center.Vector;

            m_normal_left.Normalize();
            m_normal_right.Normalize();

            Vector3 vKr = MPLeft.Vector - m_p_aux.Vector;
            Vector3 vSt = MPRight.Vector - m_p_aux.Vector;
            m_bi_normal = Vector3.Cross(vSt, vKr);
            m_bi_normal.Normalize();

            m_tangent_left = Vector3.Cross(m_bi_normal, m_normal_left);
            m_tangent_right = Vector3.Cross(m_bi_normal, m_normal_right);

            m_tangent_left.Normalize();
            m_tangent_right.Normalize();
        }

        /// <summary>
        /// Estimates the distance beetween two points on circle.
        /// </summary>
        /// <returns>
        /// 
        /// </returns>
        public override double EstimateParameterDistance()
        {
            double skalarprodukt = m_normal_left * m_normal_right;

            // Atan2 of the left tangent's and the left normal's components along the right normal
            // gives the angle swept from the left end, signed by the tangent direction. Negative
            // angles are wrapped into 0 to 2π, so the arc is always walked forward. Example: if
            // the right normal equals minus the left tangent, Atan2(-1, 0) = -π/2 becomes 3π/2,
            // and a radius of 10 gives about 47.12.
            double angle = Math.Atan2(m_tangent_left * m_normal_right, skalarprodukt);
            if (angle < 0)
            {
                angle = angle + (2 * Math.PI);
            }

            return angle * m_radius;
        }

        public override Point EvaluateAt(double dt)
        {
            // dt is arc length, so dividing by the radius gives the rotation angle; dt = 15.708 on
            // radius 10 is a quarter turn.
            double phi = dt / m_radius;

            // calculate rotation matrix around the plane normal
            Matrix mat_rot = MathUtils.CalculateRotationMatrix(m_bi_normal, m_center.Vector, phi);

            // calculate rotated left vector and translate it to middle point
            Point lp = new Point(m_radius * m_normal_left);
            // TransformDirection drops the matrix translation, so only the rotation about the
            // plane normal acts on the radius vector before the centre is added back.
            Vector3 rotatedVector = lp.TransformDirection(mat_rot).Vector;
            Point p = m_center + rotatedVector;

            p.PointShape = shape;
            return p;
        }

        public override void SetFixedBoundaries()
        {
            // Both ends are fixed. The first derivatives are unit tangents, matching a parameter
            // measured in arc length, and the second derivatives are zero. Spline can then pass
            // these values to neighbouring segments whose ends are still open.
            MDerivLeftValid = true;
            MDerivRightValid = true;
            MDpLeft = new Point(m_tangent_left);
            MDpRight = new Point(m_tangent_right);
            MDdpLeft = MDdpRight = new Point(0, 0, 0);
        }

        #endregion Eigenschaften-ReSharper
    }
}
