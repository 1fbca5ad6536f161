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
        Destination,
        // Names of the other version: the first data is the destination, the second the source.
        Data1 = Destination,
        Data2 = Source
    }
}
