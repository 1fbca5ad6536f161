/*
 * Builds a piecewise curve through a list of shaped points and samples it by a parameter that
 * approximates arc length. The constructor turns each point followed by two Circle points into a
 * circular arc and every other step into a fifth-order polynomial. It then gives each segment its
 * parameter range and settles first and second derivatives at every joint before computing
 * coefficients. EvaluateAt finds the segment for a parameter value, and the interpolation methods
 * step through a knot range at a fixed resolution.
 */
using System;
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    public class Spline
    {
        #region Felder

        #region private

        private readonly ApproximationBase[] m_intervall;
        private readonly int m_max_point;
        private readonly double[] m_t;

        #endregion private

        #endregion Felder

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="Spline" /> class.
        /// </summary>
        /// <param name="points">The points.</param>
        public Spline(IList<Point> points)
        {
            // With null or fewer than three points the constructor returns at once, leaving
            // Points, MT and the segment array null.
            if (points == null || points.Count <= 2)
            {
                return;
            }

            this.m_max_point = 0;
            Points = new Vector3[points.Count];

            this.m_t = new double[points.Count];
            this.m_intervall = new ApproximationBase[points.Count];

            // k walks the input points and j the segments. Points keeps only each segment's start
            // plus the final end, so a circle's middle point is not stored and Points indices are
            // knot indices.
            int k = 0, j = 0;
            int anz = points.Count;
            while (k < anz - 1)
            {
                DetectedSegmentType current_shape;
                // Example: shapes Spline, Circle, Circle, Line give a circle over inputs 0 to 2.
                // Then, since k = 2 is not below anz - 2, a Line polynomial runs from 2 to 3, so
                // Points holds inputs 0, 2 and 3.
                if (k < (anz - 2) &&
                        points[k + 1].PointShape == DetectedSegmentType.Circle &&
                        points[k + 2].PointShape == DetectedSegmentType.Circle)
                {
                    //Kreissegment
                    m_intervall[j] = new CircApprox(new Point(points[k]), new Point(points[k + 1]),
                                                              new Point(points[k + 2]));
                    Points[j] = points[k].Vector;

                    k = k + 2;
                    // With exactly three points the single circle segment is completed here and the
                    // constructor stops.
                    if (anz == 3)
                    {
                        // The single arc has both ends fixed by SetFixedBoundaries, so the
                        // neighbour-based boundary pass is not run.
                        Points[j + 1] = points[k].Vector;
                        this.m_max_point = 1;
                        DeterminePathParameter();
                        m_intervall[0].SetFixedBoundaries();
                        m_intervall[0].CalcCoeff();
                        return; //spline nur aus 3 punkten generieren
                    }
                }
                else
                {
                    //Normales Spline-Teilstück
                    current_shape = points[k + 1].PointShape == DetectedSegmentType.Line ? DetectedSegmentType.Line : DetectedSegmentType.Spline;
                    // The following point's shape decides whether the polynomial is fixed as a
                    // straight line or left open for its neighbours.
                    m_intervall[j] = new Poly5ThOrderApprox(new Point(points[k]), new Point(points[k + 1]), current_shape);
                    Points[j] = points[k].Vector;

                    k++;
                }

                j++;
            }
            Points[j] = points[k].Vector;

            // m_max_point is the segment count and the last knot index. This path always yields at
            // least two segments, which the boundary pass needs when it reads knots two places
            // back.
            this.m_max_point = j;

            DeterminePathParameter();

            SetBoundaries_CalculateCoefficients();
        }

        #endregion Konstruktoren

        #region Eigenschaften-ReSharper

        public int MMaxPoint
        {
            get { return m_max_point; }
        }

        public double[] MT
        {
            get { return m_t; }
        }

        public Vector3[] Points { get; }

        #endregion Eigenschaften-ReSharper

        #region Methoden

        /// <summary>
        /// Evaluates the spline at time (or the distance in mm) t.
        /// </summary>
        /// <param name="t">The time or distance value. If t is neither a number time or a time is out of range, this function return null</param>
        /// <returns>the actual evaluated position</returns>
        public Point EvaluateAt(double t)
        {
            int i = 0;
            // Linear scan for the first segment whose right parameter is not below t. Example with
            // MT = [0, 15.708, 20.708]: t = 18 picks segment 1 with dt = 2.292, while t = 25 runs
            // on to index 2, whose slot holds no segment. A negative t stays in segment 0 with a
            // negative dt.
            for (; i < m_max_point && t > m_t[i + 1]; i++) ;

            double dt = t - m_t[i];
            Point pos = null;
            if (m_intervall[i] != null)
            {
                pos = m_intervall[i].EvaluateAt(dt);
            }

            if (pos == null || double.IsNaN(pos.Vector.X))
            {
                // When no point or a NaN coordinate comes back, the stored knot is returned only
                // if t sits on that segment's start parameter; otherwise the result is null.
                pos = Math.Abs(t - m_t[i]) < double.Epsilon ? new Point(this.Points[i]) : null;
            }
            return pos;
        }

        /// <summary>
        /// Gets the interpolated spline points.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        /// <returns></returns>
        public IList<Point> GetInterpolatedSplinePoints(double resolution)
        {
            return GetInterpolatedSplinePointsWithoutIndexCheck(resolution, 0, m_max_point);
        }

        public IList<Point> GetInterpolatedSplinePoints(double resolution, int startIndex, int endIndex)
        {
            // Indices count knots into MT and are clamped to 0..MMaxPoint; a reversed range gives
            // an empty list.
            startIndex = (startIndex < 0) ? 0 : startIndex;
            endIndex = (endIndex > m_max_point) ? m_max_point : endIndex;
            if (endIndex < startIndex)
            {
                return new List<Point>();
            }

            return GetInterpolatedSplinePointsWithoutIndexCheck(resolution, startIndex, endIndex);
        }

        /// <summary>
        /// Determines the path parameter.
        /// </summary>
        private void DeterminePathParameter()
        {
            this.m_t[0] = 0.0;
            // Each knot parameter adds the segment's length estimate: chord length for
            // polynomials, arc length for circles. For example, a radius-10 quarter arc followed
            // by a 5-long line gives [0, 15.708, 20.708]. Segments receive these bounds because
            // their boundary and coefficient code uses the span.
            for (int i = 0; i < m_max_point; i++)
            {
                double a = m_intervall[i].EstimateParameterDistance();
                this.m_t[i + 1] = this.m_t[i] + a;

                m_intervall[i].MTLeft = m_t[i];
                m_intervall[i].MTRight = m_t[i + 1];
            }
        }

        private IList<Point> GetInterpolatedSplinePointsWithoutIndexCheck(double resolution, int startIndex,
            int endIndex)
        {
            IList<Point> splinepoints = new List<Point>();

            // Sampling starts at the start knot, stays strictly below the end knot, then evaluates
            // that knot exactly. For example, 0 to 20.708 at resolution 5 samples at 0, 5, 10, 15,
            // 20 and 20.708. Null results are skipped, and equal indices add the knot twice.
            double abs = m_t[startIndex];
            Point a = EvaluateAt(abs);
            if (a != null)
            {
                splinepoints.Add(a);
            }

            abs += resolution;
            // A SystemException while stepping ends the loop, and the end knot is still sampled.
            try
            {
                while (abs < m_t[endIndex])
                {
                    a = EvaluateAt(abs);
                    if (a != null)
                    {
                        splinepoints.Add(a);
                    }

                    abs += resolution;
                }
            }
            catch (SystemException) { }

            a = EvaluateAt(m_t[endIndex]);
            if (a != null)
            {
                splinepoints.Add(a);
            }

            return splinepoints;
        }

        private void SetBoundaries_CalculateCoefficients()
        {
            Point p_ll, p_rr;

            // Fixed ends come first: circles fix both ends, Line polynomials fix both to the chord
            // slope, and Spline polynomials stay open.
            for (int i = 0; i <= (m_max_point - 1); i++)
            {
                m_intervall[i].SetFixedBoundaries();
            }

            //Ableitung rechts bestimmen wenn nicht vorgegeben und im Folgeintervall die Ableitung links bestimmt ist
            for (int i = 0; i <= (m_max_point - 2); i++)
            {
                // An open right end takes the derivatives of a fixed left end in the next segment,
                // keeping the curve smooth where it meets a circle or line.
                if ((!m_intervall[i].MDerivRightValid) && (m_intervall[i + 1].MDerivLeftValid))
                {
                    m_intervall[i].MDpRight = m_intervall[i + 1].MDpLeft;
                    m_intervall[i].MDdpRight = m_intervall[i + 1].MDdpLeft;
                    m_intervall[i].MDerivRightValid = true;
                }
            }

            //Ableitungen links bestimmen, wenn nicht vorgegeben und im Vorintervall die Ableitung rechts bestimmt ist
            for (int i = 1; i <= (m_max_point - 1); i++)
            {
                // The same hand-over runs backward, giving an open left end the previous segment's
                // right-end derivatives.
                if ((!m_intervall[i].MDerivLeftValid) && (m_intervall[i - 1].MDerivRightValid))
                {
                    m_intervall[i].MDpLeft = m_intervall[i - 1].MDpRight;
                    m_intervall[i].MDdpLeft = m_intervall[i - 1].MDdpRight;
                    m_intervall[i].MDerivLeftValid = true;
                }
            }

            p_ll = new Point(this.Points[0]);
            // With no left neighbour, Points[0] is repeated at parameter -1, so the slope into it
            // is zero and dt1 is 1. Example: a still-open first segment from (0,0,0) to (3,4,0) of
            // length 5 gets MDpLeft = (0.1,0.133,0) and MDdpLeft = (0.2,0.267,0).
            m_intervall[0].SetOpenBoundaries(new[] { -1, this.m_t[0], this.m_t[1], this.m_t[2] }, p_ll, new Point(this.Points[0]), new Point(this.Points[1]), new Point(this.Points[2]));

            for (int i = 1; i <= (m_max_point - 2); i++)
            {
                // The right end of segment i and the left end of segment i+1 use the same two
                // slopes and spans, so open joints get equal first and second derivatives on both
                // sides.
                m_intervall[i].SetOpenBoundaries(new[] { this.m_t[i - 1], this.m_t[i], this.m_t[i + 1], this.m_t[i + 2] },
                    new Point(this.Points[i - 1]), new Point(this.Points[i]), new Point(this.Points[i + 1]),
                    new Point(this.Points[i + 2]));
            }
                
            p_rr = new Point(this.Points[m_max_point]);
            // Mirrors the start: the end knot is repeated one parameter unit past the end, giving
            // a zero slope beyond it.
            m_intervall[m_max_point - 1].SetOpenBoundaries(new[] { this.m_t[m_max_point - 2], this.m_t[m_max_point - 1], this.m_t[m_max_point], this.m_t[m_max_point] + 1 },
                                        new Point(this.Points[m_max_point - 2]), new Point(this.Points[m_max_point - 1]), new Point(this.Points[m_max_point]), p_rr);

            // Weiter Koeffizienten berechnen

            for (int i = 0; i < m_max_point; i++)
            {
                // Coefficients come last, once every end has valid derivatives and every segment
                // its range.
                this.m_intervall[i].CalcCoeff();
            }
        }
        #endregion Methoden
    }
}
