namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums
{
    /// <summary>
    /// Determines if a normal or regular expression search should be carried out.
    /// </summary>
    public enum SearchPattern
    {
        /// <summary>
        /// Normal search with contains.
        /// </summary>
        Normal,

        /// <summary>
        /// Regular expression search with matches.
        /// </summary>
        RegularExpression
    }
}
