namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    /// <summary>
    /// Enumerates the possible problem types.
    /// </summary>
    public enum ProblemType
    {
        /// <summary>
        /// Uses duplicate ids for segments.
        /// </summary>
        DuplicateSegmentIds,

        /// <summary>
        /// Contains errors while compiling a multiprog segment.
        /// </summary>
        MultiprogCompileErrors,
        // Name of the PLC project export's error page (101).
        MultiprogCompileError = MultiprogCompileErrors
    }
}
