namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes how signals are connected to a MultiProg project.
    /// </summary>
    public enum MpConnectionMode
    {
        /// <summary>
        /// Connection by variables.
        /// </summary>
        Variables = 0,

        /// <summary>
        /// Connection by segments.
        /// </summary>
        Segments = 1,
    }
}
