namespace BelneVel.WorkVisual.Trace.Config.DataContracts.Enums
{
    /// <summary>
    /// Contains the kinds of errors that can occur while loading trace files.
    /// </summary>
    public enum DeserializationErrorType
    {
        /// <summary>
        /// None means the load succeeded.
        /// </summary>
        None,
        NoError = None,
        SchemaFileNotFound,
        ValidationFailed,
        DeserializationFailed,
        TraceConfigNotFound,
        TraceConfigZipFileNotFound,
        TraceFeatureZipFileNotFound,
        NoTraceFeatureFound
    }
}
