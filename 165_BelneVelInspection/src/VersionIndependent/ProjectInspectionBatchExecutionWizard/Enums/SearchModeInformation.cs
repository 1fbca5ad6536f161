namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums
{
    /// <summary>
    /// Determines if projects or devices should be returned during a device search.
    /// </summary>
    public enum SearchModeInformation
    {
        /// <summary>
        /// Default value.
        /// </summary>
        Default,

        /// <summary>
        /// Search activated projects.
        /// </summary>
        Projects,

        /// <summary>
        /// Search expert devices.
        /// </summary>
        Expert
    }
}
