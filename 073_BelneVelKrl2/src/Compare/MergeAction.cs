namespace BelneVel.Krl2.Compare
{
    /// <summary>
    /// Defines the actions that can be performed to merge two objects.
    /// </summary>
    public enum MergeAction
    {
        /// <summary>
        /// Unknown action.
        /// </summary>
        None,

        /// <summary>
        /// Replace the mergeable destination object.
        /// </summary>
        Change,

        /// <summary>
        /// Add the source object.
        /// </summary>
        Add,

        /// <summary>
        /// Delete the destination object.
        /// </summary>
        Delete,
        // Name of the other version for a changed element.
        Update = Change
    }
}
