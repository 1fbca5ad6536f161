namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums
{
    /// <summary>
    /// Describes the executed inspection plan's overall result.
    /// </summary>
    public enum InspectionResult
    {
        /// <summary>
        /// Default value, before any run. The order of the members is not a ranking of severity.
        /// </summary>
        NotExecuted = 0,
        Running,
        PartiallySucceeded,
        Succeeded,
        Failed,

        /// <summary>
        /// The run could not be carried out (e.g. a project that could not be opened).
        /// </summary>
        Error,

        /// <summary>
        /// The run was carried out with a warning (e.g. nothing to inspect in a project).
        /// </summary>
        Warning,

        /// <summary>
        /// No result could be determined, because the run ended before its results were interpreted.
        /// </summary>
        Undefined,

        Successful,

        FailedWithWarning,

        FailedWithError,
    }
}
