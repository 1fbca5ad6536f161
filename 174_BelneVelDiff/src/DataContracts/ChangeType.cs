namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Enumeration of possible change types of comparison results.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// None change type.
        /// </summary>
        None,
        /// <summary>
        /// Changed type.
        /// </summary>
        Changed,
        /// <summary>
        /// Added type.
        /// </summary>
        Added,
        /// <summary>
        /// Deleted type.
        /// </summary>
        Deleted,
        // Names used by the machine-data merge (159).
        Modified = Changed,
        Unchanged = None
    }
}
