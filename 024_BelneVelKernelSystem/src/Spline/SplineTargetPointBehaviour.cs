namespace BelneVel.KernelSystem.Spline
{
    /// <summary>
    /// Describes the behaviour for a degenerate target point.
    /// </summary>
    public enum SplineTargetPointBehaviour
    {
        /// <summary>
        /// Numbering starts at 1, so a zero default is not a valid behaviour and must be replaced
        /// before use.
        /// </summary>
        TARGET_PT_INVALID = 1, //!< Throw a VALID_TARGET_PT_REQUIRED exception.
        TARGET_PT_INTERPOLATE = 2, //!< Interpolate between neighbouring points to retrieve a target point for computation.
        TARGET_PT_EXTRAPOLATE = 3, //!< Extrapolate between neighbouring points to retrieve a target point for computation.
    }
}
