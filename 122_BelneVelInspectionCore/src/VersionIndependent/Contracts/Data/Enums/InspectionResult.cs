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
    }
}
