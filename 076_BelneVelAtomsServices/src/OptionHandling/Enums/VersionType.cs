namespace BelneVel.AtomsServices.OptionHandling.Enums
{
    /// <summary>
    /// The type version format
    /// </summary>
    public enum VersionType
    {
        /// <summary>
        /// Format major.minor.build.revision e.g. 8.2.2.10
        /// </summary>
        MajorMinorBuildRevision,

        /// <summary>
        /// Format major.minor.build e.g. 8.2.2
        /// </summary>
        MajorMinorBuild,

        /// <summary>
        /// Format major.minor e.g. 8.2
        /// </summary>
        MajorMinor,

        /// <summary>
        /// Format major e.g. 8
        /// </summary>
        Major,

        /// <summary>
        /// Format null e.g. 8.2.2
        /// </summary>
        Null
    }
}
