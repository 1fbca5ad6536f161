namespace BelneVel.Diff.ContextMerge.Files.MergeActions
{
    /// <summary>
    /// One merge step; Execute applies it, and IsActiveChange tells whether the step is an active
    /// change.
    /// </summary>
    internal interface IMergeAction
    {
        /// <summary>
        /// Checks if this instance is active change.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active change; otherwise, <c>false</c>.
        /// </value>
        bool IsActiveChange { get; }

        /// <summary>
        /// Executes the merge action.
        /// </summary>
        void Execute();
    }
}
