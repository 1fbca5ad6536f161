/*
 * Compile-time axis counts for sizing arrays: six robot axes plus six external axes.
 */
namespace BelneVel.KernelSystem.Spline
{
    /// <summary>
    /// Useful in defining arrays.
    /// </summary>
    public static class SplineConstants
    {
        public const int SPL_MAX_ROB_ACHS = 6;
        public const int SPL_MAX_EXT_ACHS = 6;
        /// <summary>
        /// Sum of both counts, 6 + 6 = 12, so it follows any change to either.
        /// </summary>
        public const int SPL_MAX_ACHS = ( SPL_MAX_ROB_ACHS + SPL_MAX_EXT_ACHS );
    }
}
