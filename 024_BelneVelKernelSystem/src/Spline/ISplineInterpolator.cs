namespace BelneVel.KernelSystem.Spline
{
    /// <summary>
    /// Interface for spline interpolator, used for the translational movement of the robot
    /// </summary>
    public interface ISplineInterpolator
    {
        /// <summary>
        /// Adds another segment to the spline interpolator
        /// </summary>
        /// <param name="type">Type of the segment</param>
        /// <param name="position">Position of the next spline point</param>
        /// <param name="externalAxisPositions">Axis angles of the external axes</param>
        /// <param name="status">Status value</param>
        /// <param name="turn">Turn value</param>
        /// <param name="profileData">Profile data: velocity in case of SPTP or PathJogProfile information</param>
        /// <param name="exAxIgnore">External axes to be ignored</param>
        void AddSegment( SegmentType type, Math.IFrame position, System.Collections.Generic.IList<double> externalAxisPositions, int status, int turn, SplineInterpolatorProfileData profileData, AxisEnum exAxIgnore );
        /// <summary>
        /// Sets the start point for the current spline interpolator
        /// </summary>
        /// <param name="position">Position of the start point</param>
        /// <param name="externalAxisPositions">Axis angles of the external axes</param>
        /// <param name="status">Status value</param>
        /// <param name="turn">Turn value</param>
        /// <param name="profileData">Profile data: velocity in case of SPTP or PathJogProfile information</param>
        /// <param name="exAxIgnore">External axes to be ignored</param>
        void SetStartPoint( Math.IFrame position, System.Collections.Generic.IList<double> externalAxisPositions, int status, int turn, SplineInterpolatorProfileData profileData, AxisEnum exAxIgnore );
        /// <summary>
        /// Sets whether blending is allowed or not (used basically to disable blending in tool checks)
        /// </summary>
        void SetBlendingFlag( bool blendingFlag );
        /// <summary>
        /// Retrieve wheter blending is allowed or not (used for testing)
        /// </summary>
        bool GetBlendingFlag();
        /// <summary>
        /// Returns the blending distance for the spline interpolator
        /// </summary>
        double GetBlendLength();
        /// <summary>
        /// The arc length of the spline interpolator
        /// </summary>
        double GetMaxLength();
        /// <summary>
        /// Returns the blending section in seconds
        /// </summary>
        double GetBlendTime();
        /// <summary>
        /// Returns the full time of the spline interpolator
        /// </summary>
        double GetMaxTime();
        /// <summary>
        /// Returns the arc length of the spline corresponding to the given virtual arc length
        /// </summary>
        double GetArcLength( double virtualArc );
        /// <summary>
        /// Set the blending parameters
        /// </summary>
        void SetBlendingParams( SplineInterpolatorBlendingParams blendingParams );
        /// <summary>
        /// Gets the current blending parameters
        /// </summary>
        SplineInterpolatorBlendingParams GetBlendingParams();
        /// <summary>
        /// Returns the segement data for a given segment index
        /// </summary>
        SplineInterpolatorSegmentInfo GetSegmentData( uint nrOfSegment );
        /// <summary>
        /// Calculates the shape of the spline
        /// </summary>
        void CalcShape( ISplineInterpolator prevSpline );
        /// <summary>
        /// Calculates the velocity profiles of the spline
        /// </summary>
        void CalcVelocityProfile( ISplineInterpolator prevSpline );
        /// <summary>
        /// Calculates the parameter for an arclength, corresponding to a given time
        /// </summary>
        double CalcTimeToVirtualArc( double time );
        /// <summary>
        /// Calculates the time, corresponding to an arclength
        /// </summary>
        double CalcVirtualArcToTime( double virtualArc );
        /// <summary>
        /// Evaluates the spline at a given parameter
        /// </summary>
        SplineInterpolatorEvaluationReturn Evaluate( double virtualArc );
        /// <summary>
        /// Returns the number of motion nods in the current spline interpolator
        /// </summary>
        uint GetNumMotionNodes();
    }
}
