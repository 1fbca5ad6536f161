namespace BelneVel.Krl2.Compare
{
    /// <summary>
    /// Defines the side of the merge.
    /// </summary>
    public enum MergeSide
    {
        /// <summary>
        /// Syntax tree that modfication should be applied on.
        /// </summary>
        Source,

        /// <summary>
        /// Syntax tree that modfication should be applied on.
        /// </summary>
        Destination
    }
}
