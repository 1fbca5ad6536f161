namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    /// <summary>
    /// The diff types of a TextLine.
    /// </summary>
    public enum TextLineDiffType
    {
        /// <summary>
        /// A container line for a chunk.
        /// </summary>
        Header,
        /// <summary>
        /// Identical line.
        /// </summary>
        Identical,
        /// <summary>
        /// Changed line.
        /// </summary>
        Changed,
        /// <summary>
        /// Deleted line.
        /// </summary>
        Deleted,
        /// <summary>
        /// Inserted line.
        /// </summary>
        Inserted,

        // Used by the fieldbus merge (BelneVel.FieldbusMerge).

        Default,

        LeftOnly,

        RightOnly,

        Unknown,
    }
}
