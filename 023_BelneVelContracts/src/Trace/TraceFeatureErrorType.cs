namespace BelneVel.Contracts.Trace
{
    /// <summary>
    ///     Constants for the trace feature errors.
    /// </summary>
    public enum TraceFeatureErrorType
    {
        /// <summary>
        /// None means no error; any other member names the step of handling a trace file that
        /// failed.
        /// </summary>
        None,
        NotDefinedFileName,
        FileDirectoryNotFound,
        FileNotFound,
        FileCouldNotBeStreamed,
        DeserializationFailed
    }
}
