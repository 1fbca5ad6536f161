namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the relative position of two ranges.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// Lies before.
        /// </summary>
        Before = 0,

        /// <summary>
        /// Lies after.
        /// </summary>
        After = 1,

        /// <summary>
        /// Contains.
        /// </summary>
        Contain = 2,

        /// <summary>
        /// Overlaps.
        /// </summary>
        Overlap = 3,
    }
}
