namespace BelneVel.KernelSystem.Spline
{
    /// <summary>
    /// Describes the behaviour for a degenerate auxiliary point.
    /// </summary>
    public enum SplineAuxPointBehaviour
    {
        /// <summary>
        /// Values start at 1, so a default-initialised field holds 0 and matches none of these
        /// members; callers must set a behaviour explicitly.
        /// </summary>
        AUX_PT_INVALID = 1, //!< Throw a VALID_AUX_PT_REQUIRED exception.
        AUX_PT_CONSIDER = 2, //!< Consider given auxiliary point in computation.
        AUX_PT_IGNORE = 3, //!< Ignore given auxiliary point and instead use neighbouring points for computation.
        AUX_PT_INTERPOLATE = 4, //!< Interpolate between neighbouring points to retrieve an auxiliary point for computation.
    }
}
