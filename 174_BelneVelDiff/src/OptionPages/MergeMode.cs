namespace BelneVel.Diff.OptionPages
{
    /// <summary>
    /// The Merge Modes.
    /// </summary>
    public enum MergeMode
    {
        /// <summary>
        /// The file base merge mode.
        /// </summary>
        FileBasedMerge = 0,
        
        /// <summary>
        /// The context based merge mode.
        /// </summary>
        ContextBasedMerge = 1
    }
}
