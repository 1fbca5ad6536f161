namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Specifies what scope has been used to compare controllers.
    /// </summary>
    public enum CompareScope
    {
        /// <summary>
        /// Scope used within the project merge to compare controllers.
        /// </summary>
        ProjectMerge,

        /// <summary>
        /// Scope used to compare the same kinematic machine between two controllers.
        /// </summary>
        KinematicMachineMerge,

        // Names used by the machine-data merge (159): a whole machine, or a matched pair of machines.
        full = ProjectMerge,

        simple = KinematicMachineMerge
    }
}
