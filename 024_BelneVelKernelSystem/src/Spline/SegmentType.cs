namespace BelneVel.KernelSystem.Spline
{

    /// <summary>
    /// Describes the type of a trajectory segment.
    /// </summary>
    public enum SegmentType
    {
        /// <summary>
        /// Cartesian spline
        /// </summary>
        Spl,
        /// <summary>
        /// Cartesian PTP straight line.
        /// </summary>
        SLin,
        /// <summary>
        /// Cartesian PTP circle/arc.
        /// </summary>
        SCirc,
        /// <summary>
        /// joint-space PTP
        /// </summary>
        SPtp
    }
}
