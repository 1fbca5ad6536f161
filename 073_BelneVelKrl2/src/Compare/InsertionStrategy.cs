using System;

namespace BelneVel.Krl2.Compare
{
    /// <summary>
    /// Defines different strategies for inserting nodes into the syntax tree during a merge.
    /// </summary>
    [Flags]
    public enum InsertionStrategy
    {
        /// <summary>
        /// Unknown insertion strategy.
        /// </summary>
        None = 0,

        /// <summary>
        /// The first bit flag, so it can be combined with CreateSourceFold, giving 3.
        /// </summary>
        MatchFold = 1 << 0,

        /// <summary>
        /// The second bit flag, value 2.
        /// </summary>
        CreateSourceFold = 1 << 1,

        /// <summary>
        /// Places a declaration inside the destination fold of the same name (the same flag as <see cref="MatchFold"/>).
        /// </summary>
        MergeInsideFold = MatchFold
    }
}
