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
        // Names of other versions: the variables and segments modes, the default mode, and the owners of the
        // PLC data sets (the KRC-connectable variables, the stored PLC project, the read-only catalog).
        MpVariable = Variables,
        Absolute = Variables,
        TooleServices = Variables,
        Krc = Variables,
        Segment = Segments,
        Segmented = Segments,
        Multiprog = 2,
        ReadOnly = 3,
    }
}
