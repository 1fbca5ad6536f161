namespace BelneVel.Merge
{
    /// <summary>
    /// How source and target differ for one object. The explicit values keep the numbering stable.
    /// </summary>
    public enum MergeChangeType
    {
        /// <summary>
        /// No change detected
        /// </summary>
        None = 0,

        /// <summary>
        /// Source and target are different
        /// </summary>
        Different = 1,

        /// <summary>
        /// There is no source
        /// </summary>
        NoSource = 2,

        /// <summary>
        /// There is no target
        /// </summary>
        NoTarget = 3
    }
}
