/*
 * Approximates one segment by a fifth-order polynomial per axis in the local parameter dt, which
 * runs from 0 at the left point to the parameter span at the right point. CalcCoeff fits the six
 * coefficients to position, first and second derivative at both ends, so those end values and
 * MTLeft/MTRight must be set before it is called. A Line segment fixes its end derivatives itself
 * in SetFixedBoundaries.
 */
using UX.LanviTix.ProcessLayer.Shared.Enums;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    public class Poly5ThOrderApprox : ApproximationBase
    {
        #region Felder

        #region homogen

        private Vector3 m_a = new Vector3();
        private Vector3 m_b = new Vector3();
        private Vector3 m_c = new Vector3();
        private Vector3 m_d;
        private Vector3 m_e;
        private Vector3 m_f;

        #endregion homogen

        #region public

        #endregion public

        #region private

        #endregion private

        #endregion Felder

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="Poly5ThOrderApprox" /> class.
        /// </summary>
        /// <param name="p_left">The p_left.</param>
        /// <param name="p_right">The p_right.</param>
        /// <param name="shape_id">The shape_id.</param>
        public Poly5ThOrderApprox(Point p_left, Point p_right, Shared.Enums.DetectedSegmentType shape_id) : base(p_left, p_right, shape_id)
        {
        }
        #endregion Konstruktoren

        #region Eigenschaften-ReSharper

        public override void CalcCoeff()
        {
            double deltaT = MTRight - MTLeft;

            m_f = MPLeft.Vector;
            m_e = MDpLeft.Vector;
            m_d = MDdpLeft.Vector * 0.5;

            // f, e and d come straight from the left end as p(0), p'(0) and p''(0)/2. Each of
            // these row vectors holds the factors of one unknown a, b or c in the right-end second
            // derivative, first derivative and position. v holds the matching right-end values
            // minus the known lower terms. Example: span 1, left 0, right 1 and zero derivatives
            // give a = 6, b = -15, c = 10.
            Vector3 d5 = new Vector3(20 * deltaT * deltaT * deltaT, 5 * deltaT * deltaT * deltaT * deltaT, deltaT * deltaT * deltaT * deltaT * deltaT);
            Vector3 d4 = new Vector3(12 * deltaT * deltaT, 4 * deltaT * deltaT * deltaT, deltaT * deltaT * deltaT * deltaT);
            Vector3 d3 = new Vector3(6 * deltaT, 3 * deltaT * deltaT, deltaT * deltaT * deltaT);

            for (int i = 0; i < 3; i++)
            {
                Matrix m = new Matrix(d5, d4, d3, new Vector3());

                Vector3 v = new Vector3(MDdpRight.Vector[i] - 2 * m_d[i],
                    MDpRight.Vector[i] - 2 * m_d[i] * deltaT - m_e[i],
                    MPRight.Vector[i] - m_d[i] * deltaT * deltaT - m_e[i] * deltaT - m_f[i]);

                Vector3 x = v.TransformDirection(m.Inverse());
                m_a[i] = x[0];
                m_b[i] = x[1];
                m_c[i] = x[2];
            }
        }

        public override double EstimateParameterDistance()
        {
            return MPLeft.Distance(MPRight);
        }

        public override Point EvaluateAt(double dt)
        {
            // Horner form of a*dt^5 + b*dt^4 + c*dt^3 + d*dt^2 + e*dt + f, so dt = 0 returns the
            // left point.
            return new Point(((((m_a * dt + m_b) * dt + m_c) * dt + m_d) * dt + m_e) * dt + m_f) { PointShape = shape };
        }

        public override void SetFixedBoundaries()
        {
            // The parameter span equals the chord length, so the slope is the unit direction; from
            // (0,0,0) to (3,4,0) it is (0.6,0.8,0). With zero second derivatives, CalcCoeff then
            // leaves a, b, c and d at zero, which gives a straight line. Spline-shaped segments
            // stay open here.
            Point steigung = (MPRight - MPLeft) * (1 / (MTRight - MTLeft));
            if (shape == DetectedSegmentType.Line)
            {
                MDerivLeftValid = true;
                MDerivRightValid = true;
                MDpLeft = MDpRight = steigung;
                MDdpLeft = MDdpRight = new Point(0, 0, 0);
            }
        }

        #endregion Eigenschaften-ReSharper
    }
}
