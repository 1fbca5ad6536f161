namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    /// <summary>
    /// Base for one segment between two kept points; subclasses fill in coefficients, length
    /// estimate and evaluation at a parameter measured from the left point.
    /// </summary>
    public abstract class ApproximationBase
    {
        protected UX.LanviTix.ProcessLayer.Shared.Enums.DetectedSegmentType shape;

        #region Felder

        #region private

        #endregion Felder

        #endregion Eigenschaften

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="ApproximationBase" /> class.
        /// </summary>
        /// <param name="p_left">The p_left.</param>
        /// <param name="p_right">The p_right.</param>
        /// <param name="shape_id">The shape_id.</param>
        protected ApproximationBase(Point p_left, Point p_right, UX.LanviTix.ProcessLayer.Shared.Enums.DetectedSegmentType shape_id)
        {
            shape = shape_id;
            this.MPLeft = p_left;
            this.MPRight = p_right;
            // Both end derivatives start unset so fixed boundaries, neighbour copying or
            // SetOpenBoundaries can fill them in that order.
            MDerivLeftValid = MDerivRightValid = false;
        }

        #endregion Konstruktoren

        #region Eigenschaften-ReSharper

        public Point MDdpLeft { get; set; }

        public Point MDdpRight { get; set; }

        public bool MDerivLeftValid { get; set; }

        public bool MDerivRightValid { get; set; }

        public Point MDpLeft { get; set; }

        public Point MDpRight { get; set; }

        public Point MPLeft { get; }

        public Point MPRight { get; }

        public double MTLeft { get; set; }
        public double MTRight { get; set; }

        #endregion Eigenschaften-ReSharper

        public abstract void CalcCoeff();

        /// <summary>
        /// Estimates the length of the path from left to right point on spline.
        /// </summary>
        /// <returns></returns>
        public abstract double EstimateParameterDistance();
        /// <summary>
        /// Evaluates the position on the spline at the relative parameter dt.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns></returns>
        public abstract Point EvaluateAt(double dt);

        public abstract void SetFixedBoundaries();

        #region Methoden

        /// <summary>
        /// Sets the open boundaries.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="p_ll">The p_ll.</param>
        /// <param name="p_l">The p_l.</param>
        /// <param name="p_r">The p_r.</param>
        /// <param name="p_rr">The p_rr.</param>
        public void SetOpenBoundaries(double[] parameters, Point p_ll, Point p_l, Point p_r, Point p_rr)
        {
            // A null array becomes all zeros, which makes every dt zero and the slopes below
            // divide by zero.
            parameters = parameters ?? new double[4];

            // parameters holds the path parameters of p_ll, p_l, p_r and p_rr in that order; each
            // dt must be nonzero.
            double dt1 = parameters[1] - parameters[0];
            double dt2 = parameters[2] - parameters[1];
            double dt3 = parameters[3] - parameters[2];

            Point steigung_h = (p_l - p_ll) * (1 / dt1);    // Steigung im Labschnitt links vom aktuellen p_l
            Point steigung_m = (p_r - p_l) * (1 / dt2);     // Steigung im Labschnitt des aktuellen p_l
            Point steigung_r = (p_rr - p_r) * (1 / dt3);    // Steigung im Labschnitt rechts von p_l

            // Only fills derivatives not already set by fixed boundaries or copied from a
            // neighbour.
            if (!MDerivLeftValid)
            {
                // Slope-weighted average of the two neighbouring chord slopes, e.g. dt1=1, dt2=3,
                // slopes 2 and 4 give (2*3+4*1)/4 = 2.5.
                MDpLeft = ((steigung_h * dt2) + (steigung_m * dt1)) * (1 / (dt1 + dt2));
                // Second derivative from the change of chord slope over the two spans; with slopes
                // 2 and 4 over dt1+dt2=4 it is 2*(4-2)/4 = 1.
                MDdpLeft = 2 * (steigung_m - steigung_h) * (1 / (dt1 + dt2));
                MDerivLeftValid = true;
            }

            if (!MDerivRightValid)
            {
                MDpRight = ((steigung_m * dt3) + (steigung_r * dt2)) * (1 / (dt2 + dt3));
                MDdpRight = 2 * (steigung_r - steigung_m) * (1 / (dt2 + dt3));
                MDerivRightValid = true;
            }
        }

        #endregion Methoden
    }
}
