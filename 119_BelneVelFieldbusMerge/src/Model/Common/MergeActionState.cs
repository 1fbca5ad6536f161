namespace BelneVel.FieldbusMerge.Model.Common
{
    /// <summary>
    ///     Enumeration for the state of a merge action.
    /// </summary>
    public enum MergeActionState
    {
        /// <summary>
        ///     The merge action has been cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        ///     The merge action is pending.
        /// </summary>
        Pending,

        /// <summary>
        ///     The merge action has failed.
        /// </summary>
        Failed,

        /// <summary>
        ///     The merge action has been completed.
        /// </summary>
        Completed
    }
}
