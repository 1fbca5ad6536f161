namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    /// <summary>
    /// How a node of the merge tree differs between the project (offline) and the compared
    /// project (online). The second names of a kind (New, Inserted, Removed, Updated, Unchanged)
    /// are the same values under the names other parts of the editor use.
    /// </summary>
    public enum NodeChangeType
    {
        /// <summary>
        /// No difference.
        /// </summary>
        None = 0,

        /// <summary>
        /// Present only on the online side: merging adds it to the project.
        /// </summary>
        Added = 1,

        /// <summary>
        /// Present on both sides with different values.
        /// </summary>
        Changed = 2,

        /// <summary>
        /// Present only in the project: merging removes it.
        /// </summary>
        Deleted = 3,

        /// <summary>
        /// Same as <see cref="None"/>.
        /// </summary>
        Unchanged = None,

        /// <summary>
        /// Same as <see cref="Added"/>.
        /// </summary>
        New = Added,

        /// <summary>
        /// Same as <see cref="Added"/>.
        /// </summary>
        Inserted = Added,

        /// <summary>
        /// Same as <see cref="Changed"/>.
        /// </summary>
        Updated = Changed,

        /// <summary>
        /// Same as <see cref="Deleted"/>.
        /// </summary>
        Removed = Deleted,
    }
}
